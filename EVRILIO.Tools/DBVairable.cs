/*
 * Runs parameterised SQL, Oracle ROWNUM paging and stored procedures through the Gateway data
 * layer, or in one method through OracleClient directly. Each method picks a gateway:
 * Gateway.Default, a new one built from conn, or a BusinessGateways entry found by conn_key. It
 * then builds a section, binds values from a typed Parameter list or from a dictionary bound
 * wholly as strings, and executes. Paging methods wrap the caller's SQL in two ROWNUM layers and
 * return TOTAL_PAGE, TOTAL_COUNT and DT_RESULT. When tracing is on, each executing method passes
 * its start time, guid and SQL text to DBHelper in finally. Transactions stay owned by the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using VELTALIX.TEC.Data;
using System.Data.Common;
using System.Data;
using VELTALIX.TEC.Data.Data2;
using System.Xml;
using System.Data.OracleClient;
namespace EVRILIO.Tools
{
    /// <summary>
    /// 和数据库交互的底层方法，采用变量的查询和更新
    /// </summary>
    public static class DBVairable
    {
        #region 查询
        /// <summary>
        /// 根据输入的变量查询数据，支持事务添加
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="list1">输入变量</param>
        /// <param name="guid">访问ID</param>
        /// <param name="trans">传入事务处理</param>
        /// <returns></returns>
        public static DataTable QueryDataByVairableWithTrans(string strSQL, List<Parameter> list1, string guid, DbTransaction trans = null)
        {
            // dtStart is read before the try so that finally can still see it. The logged start
            // therefore covers section building, parameter binding and execution, and it is
            // recorded the same way whether the call succeeds or throws.
            DateTime dtStart = DateTime.Now;
            try
            {
                // This overload always starts from Gateway.Default. Unlike the overloads that take
                // conn, it cannot target another gateway, so any trans supplied is attached to a
                // section built on the default gateway.
                CustomSqlSection csSec = Gateway.Default.FromCustomSql(strSQL);

                // A null trans runs the statement outside any transaction. A non-null trans ties
                // the statement to that transaction's connection, and the caller owns commit and
                // rollback.
                if (trans != null)
                    csSec = csSec.SetTransaction(trans);

                // Parameters are bound by parameterName in list order. parameterType is compared
                // with exact upper-case strings, so "number" or "Varchar2" matches no branch and
                // that value is not bound at all. BINARY, which the list-based update methods
                // accept, is not bound by any list-based query method either.
                foreach (Parameter p in list1)
                {
                    //浮点型不需要设置长度
                    if (p.parameterType == "NUMBER")
                    {
                        // NUMBER goes in as DbType.VarNumeric with no size. parameterValue is
                        // handed over unchanged, and any conversion to the column's numeric type
                        // is left to the gateway and the provider.
                        csSec.AddInputParameter(p.parameterName,
                            DbType.VarNumeric, p.parameterValue);
                    }


                    // A separate if starts here rather than an else-if. A NUMBER parameter is
                    // therefore tested again against the chain below, matches none of it, and is
                    // still bound only once. For parameterType "INTEGER" the first test fails and
                    // this branch binds the value as Int32.
                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        // Size applies to the string types only. parameterSize limits the bound
                        // length.
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        // NVARCHAR2 follows the same path as VARCHAR2: DbType.String with
                        // parameterSize. The two configured types end up bound identically, and
                        // the national-character distinction is not passed on to the section.
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        // DATETIME carries no size. parameterValue is passed unchanged with
                        // DbType.DateTime, so a string value relies on the gateway or provider to
                        // convert it.
                        csSec.AddInputParameter(p.parameterName,
                            DbType.DateTime, p.parameterValue);
                    }
                }

                // Only the first result table is returned. Any further result sets are dropped.
                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch
            {
                // The bare throw rethrows the caught exception with its original stack trace, so
                // callers see the database error itself. The finally block below still writes its
                // log entry before any caller's handler runs.
                throw;
            }
            finally
            {
                // This runs in finally, so both successful and failed calls are logged when
                // tracing is on. An empty guid turns logging off for the call. A null guid is not
                // equal to string.Empty, so it is still logged.
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        // The log entry holds only the start time, the guid and the SQL text.
                        // Bound parameter values are not part of it, so two calls with different
                        // values log identical text.
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 根据输入的变量查询数据，支持事务添加
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="idic"></param>
        /// <param name="guid">访问ID</param>
        /// <param name="trans">传入事务处理</param>
        /// <returns></returns>
        public static DataTable QueryDataByVairableWithTrans(string strSQL, IDictionary<string, string> idic, string guid, DbTransaction trans = null)
        {
            // Timing and logging follow the same pattern as the list overload above. Only the
            // binding step differs: dictionary entries instead of typed Parameter objects.
            DateTime dtStart = DateTime.Now;
            try
            {
                // This writes the SQL with values substituted to the debug listener before
                // executing. It is visible in debug builds only.
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                CustomSqlSection csSec = Gateway.Default.FromCustomSql(strSQL);

                if (trans != null)
                    csSec = csSec.SetTransaction(trans);

                // Keys are handed to AddInputParameter exactly as given. DebugSql, which produced
                // the debug text above, treats the same keys as bare names and adds the '@' or ':'
                // itself when it substitutes values.
                foreach (KeyValuePair<string, string> d in idic)
                {
                    // Every value is bound as a String, and null becomes the empty string, so SQL
                    // comparing with IS NULL does not see these as null. Type conversion is left
                    // to the database.
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch (Exception)
            {
                // catch (Exception) followed by throw behaves here like the bare catch in the
                // sibling methods. The exception leaves unchanged once finally has run.
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }



        /// <summary>
        /// 根据输入的变量查询数据
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="idic"></param>
        /// <param name="guid">访问ID</param>
        /// <returns></returns>
        public static DataTable QueryDataByVairable(string strSQL, IDictionary<string, string> idic, string guid = "", string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                // Debug.WriteLine is marked Conditional("DEBUG"). In builds without that symbol
                // the whole call is removed, including evaluation of the DebugSql argument, so the
                // substitution work never runs there.
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                // A non-null conn builds a new Gateway for this call only. Null uses the shared
                // default.
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                // The gateway chosen above supplies the section, so conn decides the database for
                // this one statement. This overload has no transaction parameter, and the
                // statement runs on its own rather than inside any caller's transaction.
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, string> d in idic)
                {
                    // For example, idic {"ID": null, "NAME": "A"} binds ID to "" and NAME to "A",
                    // both with DbType.String. Binding is by key, so the dictionary's enumeration
                    // order does not change which placeholder receives which value.
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    // In this overload guid defaults to "". A call that leaves it out is therefore
                    // never logged, even with tracing turned on.
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 根据输入的变量查询数据，支持事务添加
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="idic"></param>
        /// <param name="guid">访问ID</param>
        /// <param name="trans">传入事务处理</param>
        /// <returns></returns>
        public static DataTable QueryDataByVairableWithTrans(string strSQL, IDictionary<string, object> idic, string guid, DbTransaction trans = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                CustomSqlSection csSec = Gateway.Default.FromCustomSql(strSQL);

                // When trans is set, csSec is reassigned to the section that SetTransaction
                // returns. That returned section is the one that receives the parameters and
                // executes below.
                if (trans != null)
                    csSec = csSec.SetTransaction(trans);

                // Values of any runtime type are bound with DbType.String. An int 5 or a DateTime
                // is passed as the object itself under that DbType, so turning it into text, and
                // back into a number or date in the database, is left to the gateway, the provider
                // and the database.
                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        ///  根据输入的变量查询数据
        /// </summary>
        /// <param name="strSQL">传入SQL语句</param>
        /// <param name="idic"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static DataTable QueryDataByVairable(string strSQL, IDictionary<string, object> idic, string guid = "", string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                // A new Gateway is constructed on every call that passes conn. Nothing in this
                // method caches or reuses it between calls, while a null conn shares
                // Gateway.Default with every other method here.
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                // Only Tables[0] is read. The table reaches the caller with whatever column names
                // the SQL produced, so callers index columns by the names used in their own SELECT
                // list.
                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 根据输入的变量查询数据
        /// </summary>
        /// <param name="strSQL">传入SQL语句</param>
        /// <param name="list1"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static DataTable QueryDataByVairable(string strSQL, List<Parameter> list1, string guid = "", string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                // The list-based overloads write no debug SQL, because DebugSql accepts only
                // dictionaries. Tracing through DBHelper still applies to them.
                Gateway ga;
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                // Binding uses the same type table as the transactional list query: NUMBER,
                // INTEGER, VARCHAR2, NVARCHAR2 and DATETIME. Only the two string types pass a
                // size.
                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.DateTime, p.parameterValue);
                    }
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }
        #endregion
        #region 更新
        /// <summary>
        /// 根据输入的变量更新数据
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="idic"></param>
        /// <param name="guid">访问ID</param>
        /// <returns></returns>
        public static int UpdateDataByVairable(string strSQL, IDictionary<string, string> idic, string guid = "", string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                // The update overloads write the debug SQL and select a gateway exactly as the
                // queries do. Only the final call differs: ExecuteNonQuery instead of ToDataSet.
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, string> d in idic)
                {
                    // Parameters are bound before execution. A placeholder in strSQL that has no
                    // matching key in idic is not bound here, and a key with no placeholder is
                    // still added to the section.
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                // Returns the affected row count reported by ExecuteNonQuery.
                int pf = csSec.ExecuteNonQuery();

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 刷新数据带事物
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="idic"></param>
        /// <param name="guid"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public static int UpdateDataByVairableWithTrans(this string strSQL, IDictionary<string, string> idic, string guid, DbTransaction trans = null)
        {
            // The method is declared as an extension on string, so callers can write
            // sql.UpdateDataByVairableWithTrans(idic, guid, trans). The SQL text is the receiver.
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                CustomSqlSection csSec = Gateway.Default.FromCustomSql(strSQL);

                // With trans set, the rows counted by ExecuteNonQuery are changed inside that
                // transaction and stay uncommitted until the caller commits. A later rollback
                // undoes them even though a count was already returned.
                if (trans != null)
                    csSec = csSec.SetTransaction(trans);

                foreach (KeyValuePair<string, string> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                int pf = csSec.ExecuteNonQuery();

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="idic"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static int UpdateDataByVairable(string strSQL, IDictionary<string, object> idic, string guid = "", string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                // The affected-row count is returned as reported. A count of 0 means the statement
                // matched no rows, not that it failed, because failures arrive as exceptions
                // through the rethrow below.
                int pf = csSec.ExecuteNonQuery();

                return pf;
            }
            catch(Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 更新数据支持事物
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="idic"></param>
        /// <param name="guid"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public static int UpdateDataByVairableWithTrans(this string strSQL, IDictionary<string, object> idic, string guid, DbTransaction trans = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                // Like the other WithTrans methods, this overload always uses Gateway.Default and
                // offers no conn parameter. Callers that need another database use the
                // non-transactional overload instead.
                CustomSqlSection csSec = Gateway.Default.FromCustomSql(strSQL);

                if (trans != null)
                    csSec = csSec.SetTransaction(trans);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                int pf = csSec.ExecuteNonQuery();

                return pf;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 根据输入的变量更新数据
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="list1"></param>
        /// <param name="guid">访问ID</param>
        /// <returns></returns>
        public static int UpdateDataByVairable(string strSQL, List<Parameter> list1, string guid = "", string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                Gateway ga;
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                // The list-based update methods share the query type table and add BINARY. BINARY
                // is the only branch in the file that binds with DbType.Object.
                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.DateTime, p.parameterValue);
                    }
                    else if (p.parameterType == "BINARY")
                    {
                        // BINARY binds with DbType.Object and no size. The provider works out the
                        // database type from the runtime type of parameterValue.
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Object, p.parameterValue);
                    }
                }

                int pf = csSec.ExecuteNonQuery();

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 根据输入的变量更新数据
        /// </summary>
        /// <param name="strSQL">传入的SQL</param>
        /// <param name="list1"></param>
        /// <param name="guid">访问ID</param>
        /// <returns></returns>
        public static int UpdateDataByVairableWithTrans(this string strSQL, List<Parameter> list1, string guid, DbTransaction trans = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                // The section always starts from Gateway.Default. When trans is given, it is
                // attached before any parameter is added, and the later AddInputParameter calls
                // work on the section it returned.
                CustomSqlSection csSec = Gateway.Default.FromCustomSql(strSQL);

                if (trans != null)
                    csSec = csSec.SetTransaction(trans);

                // Unlike the dictionary overloads, values here keep the type parameterValue
                // already has. Nothing replaces null with "", so a null value is bound as null
                // under the declared DbType.
                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.DateTime, p.parameterValue);
                    }
                    else if (p.parameterType == "BINARY")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Object, p.parameterValue);
                    }
                }

                int pf = csSec.ExecuteNonQuery();

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }
        #endregion
        #region 分页

        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数自定义传入。
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="totalCount">结果集记录总数。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="list1"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataWithCount(
            string strSQL,
            int totalCount,
            int pageNo,
            List<Parameter> list1,
            string guid,
            string conn = null,
            int pageCount = 30)
        {
            // dicResults is filled step by step and returned only at the end of the try. When
            // anything throws, the caller receives the exception and never a partly filled
            // dictionary.
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            // The caller's SQL is kept in strSQL for logging. Only the copy is wrapped for paging.
            string paginatedStrSQL = strSQL.ToString();

            try
            {

                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                // pageCount, 30 by default, is the number of rows per page. The same value is also
                // written into the first_rows hint in the generated SQL.
                numberPerPage = pageCount;
                currentPage = pageNo;

                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;

                #region 生成分页表

                rowsCount = totalCount;

                // This rounds up to whole pages. For example, 95 rows at 30 per page gives 95 / 30
                // = 3 with remainder 5, so TOTAL_PAGE is 4. Exactly 90 rows gives 3, and 0 rows
                // gives 0. A pageCount of 0 throws DivideByZeroException here, before any SQL
                // runs. totalCount is taken as given and never checked against the real row count.
                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                // Page numbers start at 1. Worked example: pageNo 3 with pageCount 30 gives
                // startNo 61 and endNo 90. A pageNo of 0 or below yields an empty page rather than
                // an error. Rows past totalCount simply do not exist, so the last page can come
                // back shorter than pageCount.
                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                // The two layers are needed because Oracle assigns ROWNUM only as rows pass a
                // filter, so a single "rownum >= startNo" with startNo above 1 never matches. The
                // inner query numbers rows 1..endNo and exposes the number as ROWNO. The outer
                // query keeps ROWNO >= startNo. The first_rows hint asks the optimiser to favour
                // returning the first numberPerPage rows quickly. The result table therefore
                // carries an extra leading ROWNO column.
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                // Parameters are bound to the wrapped SQL. The caller's placeholders keep their
                // names inside the subqueries, so the same list still binds them. startNo and
                // endNo are written into the text as literals, so no extra parameters are needed.
                CustomSqlSection csSec = ga.FromCustomSql(paginatedStrSQL);

                // The type mapping is the same as in the plain list query, with no BINARY branch.
                // Unmatched type names are again left unbound.
                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.DateTime, p.parameterValue);
                    }
                }

                // With pageNo of 1 or more, dt holds at most pageCount rows: those numbered
                // startNo through endNo in the inner query. The final page holds whatever is left.
                DataTable dt = csSec.ToDataSet().Tables[0];

                // TOTAL_COUNT echoes the supplied totalCount. It agrees with the database only if
                // the caller computed it from the same SQL and parameters.
                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt;
                // Success markers are set only when the query returns. On failure the exception
                // propagates and the dictionary is never returned.
                dicResults[MessageType.消息返回标记] = "1";
                // The message text is fixed. It is stored next to the success flag under the keys
                // that MessageType provides, which callers read alongside TOTAL_PAGE, TOTAL_COUNT
                // and DT_RESULT.
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        // The log records the caller's SQL, not the wrapped paging SQL, so logged
                        // text never contains the ROWNUM layers. Because this sits in finally,
                        // failed calls are logged too. The logged elapsed time starts from
                        // dtStart, taken before the try.
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }


        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数自定义传入。
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="totalCount">结果集记录总数。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="idic"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataWithCount(
            string strSQL,
            int totalCount,
            int pageNo,
            IDictionary<string, object> idic,
            string guid,
            string conn = null,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {
                // The debug text is built from strSQL, the caller's SQL before wrapping. It shows
                // the '@' placeholders filled in, but never the ROWNUM layers added below.
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                #region 生成分页表

                rowsCount = totalCount;

                // A negative total still yields a page count. totalCount -5 with pageCount 30
                // gives -5 % 30 = -5, which is not 0, so TOTAL_PAGE is -5 / 30 + 1 = 1. A
                // totalCount of 40 with pageCount 20 leaves remainder 0, so TOTAL_PAGE is 2.
                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                // For example, pageNo 2 with pageCount 10 gives startNo 11 and endNo 20. Rows 11
                // through 20 of the caller's result then form the page.
                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                // numberPerPage is written into the hint text, so different page sizes produce
                // different SQL strings. Changing only the page number changes just the two
                // numeric literals.
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                CustomSqlSection csSec = ga.FromCustomSql(paginatedStrSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }

        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数根据SQL执行
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="list1"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataByVairable(
            string strSQL,
            int pageNo,
            List<Parameter> list1,
            string guid,
            string conn = null,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {
                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                // The count wraps the caller's full SQL as a subquery, so it sees the same rows as
                // the page query. It is a separate statement run before the page query. Rows
                // changed in between can make TOTAL_COUNT disagree with the rows actually paged.
                string countStrSQL = "SELECT count(1) from (" + paginatedStrSQL + ")";

                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                // The count query and the page query are separate sections on the same gateway.
                // With no transaction they run as two independent statements.
                CustomSqlSection csSec = ga.FromCustomSql(countStrSQL);

                // The list is bound here for the count and bound again below for the page, so each
                // value is sent to the database twice.
                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.DateTime, p.parameterValue);
                    }
                }

                // The count query yields one row with a single column holding the number of rows
                // the caller's SQL returns.
                DataTable dt = csSec.ToDataSet().Tables[0];

                // An empty count result is treated as 0 rows. The first cell is parsed through its
                // string form, so a count above int.MaxValue throws here.
                rowsCount = (dt.Rows.Count > 0) ? int.Parse(dt.Rows[0][0].ToString()) : 0;

                #region 生成分页表
                // With 0 counted rows TOTAL_PAGE is 0, yet the page query below still runs and
                // returns an empty table. With 61 rows at 30 per page, 61 % 30 = 1, so TOTAL_PAGE
                // is 3.
                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                // The counted total feeds only TOTAL_PAGE. startNo and endNo depend on pageNo
                // alone, so a pageNo past the last page returns an empty table rather than an
                // error.
                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                // The page query is a new section, so every parameter is bound again. Parameters
                // bound to the count section do not carry over.
                CustomSqlSection csSec2 = ga.FromCustomSql(paginatedStrSQL);

                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.DateTime, p.parameterValue);
                    }
                }

                // dt2 holds the page rows, each with its ROWNO column. dt from the count query is
                // used only for rowsCount and is not returned.
                DataTable dt2 = csSec2.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt2;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        // One log entry covers both the count and the page query, and it records
                        // the caller's SQL a single time.
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }


        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数根据SQL执行。
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="idic"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataByVairable(
            string strSQL,
            int pageNo,
            IDictionary<string, object> idic,
            string guid,
            string conn = null,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                // countStrSQL is built from paginatedStrSQL while that variable still holds the
                // caller's SQL. The two reassignments below wrap the same variable, so building
                // the count after them would count only the current page.
                string countStrSQL = "SELECT count(1) from (" + paginatedStrSQL + ")";


                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(countStrSQL);

                // The dictionary is enumerated here for the count and again below for the page
                // query. Both passes bind the same keys and values.
                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                rowsCount = (dt.Rows.Count > 0) ? int.Parse(dt.Rows[0][0].ToString()) : 0;

                #region 生成分页表

                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                CustomSqlSection csSec2 = ga.FromCustomSql(paginatedStrSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec2.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt2 = csSec2.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt2;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }
        #endregion

        #region 存储过程
        /// <summary>
        /// 调用存储过程
        /// 注意存储过程传入的变量，就现在改造的而言，只能传入String，如果要是以编码的方式进入，请采用传入带类别的字符串！
        /// </summary>
        /// <param name="sStoredProcedure"></param>
        /// <param name="sParameterArr"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static Dictionary<string, object> CallStoredProcedure(
            string sStoredProcedure, string[] sParameterArr, string guid, DbTransaction tran = null)
        {

            DateTime dtStart = System.DateTime.Now;

            // sbSql collects the log text: the configuration string, a line break, a label, and
            // then each parameter value as it is processed. It is never sent to the database.
            StringBuilder sbSql = new StringBuilder();
            try
            {
                // The raw configuration string is appended before any validation. This means the
                // log in finally still shows what was attempted when parsing throws.
                sbSql.Append(sStoredProcedure);
                sbSql.Append("\r\n");
                sbSql.Append("参数值:");

                if (String.IsNullOrEmpty(sStoredProcedure))
                {
                    // An empty or null configuration string is rejected before parsing, so the
                    // Split below never sees null.
                    throw new Exception(String.Format("存储过程 {0} 未找到", sStoredProcedure));
                }

                // The configuration string has three '-'-separated parts: procedure name,
                // parameter definitions, and mode. An example is
                // "PKG.P_X-p_A:NUMBER:INPUT,p_B:VARCHAR2:OUTPUT:200-EXECUTENONQUERY". A '-' inside
                // the name or the definitions changes the part count and is rejected. In this
                // method the third part is read by nothing, so FILL and EXECUTENONQUERY behave
                // alike.
                string[] sArr = sStoredProcedure.Split('-');
                // Exactly three parts are required. "PKG.P_X-p_A:NUMBER:INPUT" has no mode, splits
                // into 2 parts and is refused with the message giving the expected format.
                if (!(sArr.Length == 3)) throw new Exception("存储过程配置错误！标准格式是: 存储过程名-参数定义-[FILL | EXECUTENONQUERY]");
                // Only the procedure name is trimmed here. The definition part is split as it
                // stands, so spaces after a comma become part of the next definition.
                string sStoreProcedureName = sArr[0].Trim();

                // 第二个参数表达存储过程的定义
                {
                    // An empty middle part gives no definitions. A procedure without parameters is
                    // configured as "PKG.P_X--FILL", which still splits into three parts, and is
                    // called with an empty sParameterArr.
                    string[] dArr = (sArr[1].Trim() == "") ? new string[0] : sArr[1].Split(',');
                    // Values are matched to definitions by position, so sParameterArr must list
                    // values in the same order as the configured definitions.
                    if (sParameterArr.Length != dArr.Length)
                    {
                        throw new Exception("传入参数的个数和配置中的存储过程中的参数个数不一致！");
                    }

                    Dictionary<string, object> dicReturn = new Dictionary<string, object>();
                    // This method always calls through Gateway.Default. There is no conn or
                    // conn_key parameter to choose another database.
                    StoredProcedureSection proSec = Gateway.Default.FromStoredProcedure(sStoreProcedureName);
                    for (int i = 0; i < dArr.Length; i++)
                    {
                        // 按冒号分割,格式为 p_GROUP_ID:NUMBER:INPUT
                        string[] subArr = dArr[i].Split(':');
                        // A definition needs a name, a type and a mode. A fourth part is an
                        // optional size, and anything after the fourth part is ignored.
                        if (subArr.Length < 3)
                        {
                            throw new Exception(String.Format("解析存储过程 {0} 失败, 参数描述少于3项！", sStoreProcedureName));
                        }

                        // Type and mode are upper-cased and trimmed, so "varchar2" and " Input"
                        // are accepted here, unlike the exact match used for Parameter lists. The
                        // name subArr[0] is not trimmed, so spaces around it stay in the bound
                        // name.
                        var sType = subArr[1].ToUpper().Trim();
                        // A mode other than INPUT or OUTPUT binds nothing. Its value in
                        // sParameterArr is still used up by position and written to the log.
                        var sWory = subArr[2].ToUpper().Trim();
                        int iLength = 0;
                        // A non-numeric fourth part makes int.Parse throw FormatException before
                        // the procedure runs. In this method iLength is used only by the OUTPUT
                        // branches.
                        if (subArr.Length > 3) iLength = int.Parse(subArr[3]);
                        // Every value, including values for OUTPUT slots, is appended to the log
                        // text, separated by ';'.
                        sbSql.Append(sParameterArr[i] + ";");
                        //对于输入参数
                        if (sWory == "INPUT")
                        {
                            //浮点类型不需要填入长度
                            if (sType == "NUMBER")
                            {
                                // Every value arrives as a string and is bound with the declared
                                // DbType. Any conversion is left to the gateway and the provider.
                                // String types are bound without a size here.
                                proSec.AddInputParameter(subArr[0],
                                DbType.VarNumeric, sParameterArr[i]);
                            }


                            // An INPUT type outside the five listed is skipped without binding,
                            // and the procedure is then called without that parameter.
                            if (sType == "INTEGER")
                            {
                                proSec.AddInputParameter(subArr[0],
                                DbType.Int32, sParameterArr[i]);
                            }
                            else if (sType == "VARCHAR2")
                            {
                                proSec.AddInputParameter(subArr[0],
                                DbType.String, sParameterArr[i]);
                            }
                            else if (sType == "NVARCHAR2")
                            {
                                proSec.AddInputParameter(subArr[0],
                                DbType.String, sParameterArr[i]);
                            }
                            else if (sType == "DATETIME")
                            {
                                proSec.AddInputParameter(subArr[0],
                                DbType.DateTime, sParameterArr[i]);
                            }
                        }
                        else if (sWory == "OUTPUT")
                        {
                            // For OUTPUT slots the value passed in is not bound; only the name,
                            // type and size reach the section. For example,
                            // "p_MSG:VARCHAR2:OUTPUT:200" gives a String output of size 200, and
                            // without the fourth part the size is 0.
                            if (sType == "NUMBER")
                            {
                                proSec.AddOutputParameter(subArr[0],
                                DbType.VarNumeric, iLength);
                            }


                            if (sType == "INTEGER")
                            {
                                proSec.AddOutputParameter(subArr[0],
                                DbType.Int32, iLength);
                            }
                            else if (sType == "VARCHAR2")
                            {
                                proSec.AddOutputParameter(subArr[0],
                                DbType.String, iLength);
                            }
                            else if (sType == "NVARCHAR2")
                            {
                                proSec.AddOutputParameter(subArr[0],
                                DbType.String, iLength);
                            }
                            else if (sType == "DATETIME")
                            {
                                proSec.AddOutputParameter(subArr[0],
                                DbType.DateTime, iLength);
                            }
                            else if (sType == "CURSOR")
                            {
                                // A cursor output takes neither a DbType nor a size. The gateway
                                // returns its contents through the out dictionary.
                                proSec.AddCursorParameter(subArr[0]);
                            }
                        }
                    }
                    // The call runs in tran, which may be null. Output and cursor values come back
                    // in the dictionary that the gateway fills.
                    proSec.SetTransaction(tran).ExecuteNonQuery(out dicReturn);
                    // The dictionary returned is the one the gateway wrote through the out
                    // argument. It replaces the empty dictionary created before the loop.
                    return dicReturn;
                }
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        // The log text here is the configuration plus the values, not a SQL
                        // statement.
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, sbSql.ToString());
                    }
                }

            }
            return null;

        }

        /// <summary>
        /// 调用Oracle存储过程
        /// </summary>
        /// <param name="sStoredProcedure"></param>
        /// <param name="sParameterArr"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static Dictionary<string, object> CallOracleStoredProcedure(
            string sStoredProcedure, string[] sParameterArr, string guid)
        {
            DateTime dtStart = System.DateTime.Now;

            string cursorName = string.Empty;

            StringBuilder sbSql = new StringBuilder();
            // This method bypasses the gateway and drives System.Data.OracleClient directly. It
            // opens and closes its own connection and never joins a caller's transaction.
            OracleConnection conn = new OracleConnection();
            //从资源获取数据库连接名
            string s1 = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "config\\VELTALIX.TEC.Data.config");
            // The configuration file is loaded from the config folder under the application base
            // directory on every call. This load and the lookup below run before the try, so a
            // missing file or element throws without being logged in finally.
            XmlDataDocument xmldoc = new XmlDataDocument();
            // With XmlResolver set to null, Load does not fetch external DTDs or entities
            // referenced by the file.
            xmldoc.XmlResolver = null;
            xmldoc.Load(s1);

            // SelectSingleNode returns null when there is no connectionStrings element, and the
            // foreach below then throws NullReferenceException.
            XmlNode xnode = xmldoc.SelectSingleNode("/configuration/connectionStrings");
            string tmp = string.Empty;
            // The entry named SDPDB is chosen. If several entries share that name, the last one
            // wins. If none matches, tmp stays empty and the failure surfaces when the connection
            // opens.
            foreach (XmlNode item in xnode.ChildNodes)
            {
                // Child nodes with null Attributes, such as comments, are skipped. Every element
                // child is expected to carry a name attribute, because its Value is read directly.
                if (item.Attributes != null && item.Attributes["name"].Value == "SDPDB")
                {
                    tmp = item.Attributes["connectionString"].Value;
                }
            }
            conn = new OracleConnection(tmp);

            try
            {
                // The log text is collected as in CallStoredProcedure: the configuration first,
                // then each value followed by ';'.
                sbSql.Append(sStoredProcedure);
                sbSql.Append("\r\n");
                sbSql.Append("参数值:");

                if (String.IsNullOrEmpty(sStoredProcedure))
                {
                    throw new Exception(String.Format("存储过程 {0} 未找到", sStoredProcedure));
                }

                // This uses the same three-part configuration format as CallStoredProcedure. Here
                // the third part selects between DataAdapter.Fill and ExecuteNonQuery. Any other
                // mode returns null without executing the procedure.
                string[] sArr = sStoredProcedure.Split('-');
                if (!(sArr.Length == 3)) throw new Exception("存储过程配置错误！标准格式是: 存储过程名-参数定义-[FILL | EXECUTENONQUERY]");
                string sStoreProcedureName = sArr[0].Trim();

                // 第二个参数表达存储过程的定义
                {
                    string[] dArr = (sArr[1].Trim() == "") ? new string[0] : sArr[1].Split(',');
                    if (sParameterArr.Length != dArr.Length)
                    {
                        throw new Exception("传入参数的个数和配置中的存储过程中的参数个数不一致！");
                    }

                    Dictionary<string, object> dicReturn = new Dictionary<string, object>();

                    // CommandType.StoredProcedure makes CommandText the bare procedure name. The
                    // provider builds the call from the Parameters collection.
                    OracleCommand comm = new OracleCommand();

                    comm.Connection = conn;
                    comm.CommandText = sStoreProcedureName;
                    comm.CommandType = CommandType.StoredProcedure;

                    // Definitions and values are paired by index i. Parameters are added to comm
                    // in configuration order, and the FILL and EXECUTENONQUERY loops read them
                    // back in that same order.
                    for (int i = 0; i < dArr.Length; i++)
                    {
                        // 按冒号分割,格式为 p_GROUP_ID:NUMBER:INPUT
                        string[] subArr = dArr[i].Split(':');
                        if (subArr.Length < 3)
                        {
                            throw new Exception(String.Format("解析存储过程 {0} 失败, 参数描述少于3项！", sStoreProcedureName));
                        }

                        var sType = subArr[1].ToUpper().Trim();
                        var sWory = subArr[2].ToUpper().Trim();
                        int iLength = 0;
                        // For VARCHAR2 and NVARCHAR2 the length is the parameter size. When
                        // omitted, the size is 0.
                        if (subArr.Length > 3) iLength = int.Parse(subArr[3]);

                        sbSql.Append(sParameterArr[i] + ";");
                        // fillPara is reset for each definition, so a branch that adds nothing
                        // leaves it null instead of pointing at the previous parameter.
                        OracleParameter fillPara = null;
                        //对于输入参数
                        if (sWory == "INPUT")
                        {
                            //浮点类型不需要填入长度
                            if (sType == "NUMBER")
                            {
                                // Input strings are converted here with decimal.Parse,
                                // Convert.ToInt32 and DateTime.Parse, all using the current
                                // culture. A badly formed value throws FormatException before the
                                // connection is opened.
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.Number, iLength);
                                fillPara.Value = decimal.Parse(sParameterArr[i]);
                            }


                            // NUMBER sits outside the else-if chain, as in the other methods. A
                            // NUMBER still matches nothing below, and fillPara keeps the Number
                            // parameter.
                            if (sType == "INTEGER")
                            {
                                // Convert.ToInt32 on a string returns 0 for null and throws
                                // FormatException for text such as "1.5".
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.Int32, iLength);
                                fillPara.Value = Convert.ToInt32(sParameterArr[i]);
                            }
                            else if (sType == "VARCHAR2")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.VarChar, iLength);
                                // The string value is stored as given. Its size is iLength, which
                                // is 0 when the definition has no fourth part.
                                fillPara.Value = sParameterArr[i];
                            }
                            else if (sType == "NVARCHAR2")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.NVarChar, iLength);
                                fillPara.Value = sParameterArr[i];
                            }
                            else if (sType == "DATETIME")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.DateTime);
                                // DateTime.Parse follows the current culture, so the same text can
                                // give different dates on machines with different regional
                                // settings.
                                fillPara.Value = DateTime.Parse(sParameterArr[i]);
                            }
                            // An INPUT type outside the five listed leaves fillPara null, and this
                            // line throws. The call then fails before the connection opens.
                            fillPara.Direction = ParameterDirection.Input;
                        }
                        else if (sWory == "OUTPUT")
                        {

                            if (sType == "NUMBER")
                            {
                                // Output NUMBER and INTEGER parameters are also sized with
                                // iLength. Their values are read back from comm.Parameters after
                                // execution.
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.Number, iLength);
                            }


                            if (sType == "INTEGER")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.Int32, iLength);
                            }
                            else if (sType == "VARCHAR2")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.VarChar, iLength);
                            }
                            else if (sType == "NVARCHAR2")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.NVarChar, iLength);
                            }
                            else if (sType == "DATETIME")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.DateTime);
                            }
                            else if (sType == "CURSOR")
                            {
                                fillPara = comm.Parameters.Add(subArr[0], System.Data.OracleClient.OracleType.Cursor);
                                // Only the name of the last CURSOR definition is remembered. FILL
                                // stores the filled table under that name. With no cursor, the key
                                // is the empty string.
                                cursorName = subArr[0];
                            }
                            // An OUTPUT type outside the six listed leaves fillPara null, and this
                            // line throws. A mode other than INPUT or OUTPUT adds no parameter to
                            // comm at all.
                            fillPara.Direction = ParameterDirection.Output;
                        }

                    }

                    // The connection is opened only after all parameters are built, so parse
                    // errors above never open it.
                    if (comm.Connection.State != ConnectionState.Open)
                    {
                        comm.Connection.Open();   //打开连接
                    }

                    // The mode part is upper-cased and trimmed, so "fill" and " Fill " both select
                    // this branch.
                    if (sArr[2].ToUpper().Trim() == "FILL")
                    {
                        DataTable dt = new DataTable();
                        OracleDataAdapter dad = new OracleDataAdapter();
                        dad.SelectCommand = comm;
                        // Fill executes the procedure and reads the returned cursor into dt.
                        // Output parameter values can be read only after this completes.
                        dad.Fill(dt);
                        dicReturn[cursorName] = dt;//游标中字段名应大写

                        // Non-cursor outputs are copied by their configured names. Cursor
                        // parameters are left out because their data is already in the table
                        // stored under cursorName.
                        for (int i = 0; i < comm.Parameters.Count; i++)
                        {
                            // Example: the definitions p_A:NUMBER:INPUT, p_MSG:VARCHAR2:OUTPUT:200
                            // and p_CUR:CURSOR:OUTPUT give a result with the filled table under
                            // "p_CUR" and the output value under "p_MSG". p_A, being an input, is
                            // left out.
                            if (comm.Parameters[i].Direction != ParameterDirection.Input && comm.Parameters[i].OracleType != System.Data.OracleClient.OracleType.Cursor)
                            {
                                dicReturn[comm.Parameters[i].ParameterName] = comm.Parameters[i].Value;
                            }
                        }
                        // DataAdapter.Fill leaves a connection open if it was already open when
                        // Fill began, so it is closed explicitly here before returning.
                        conn.Close();
                        return dicReturn;
                    }
                    else if (sArr[2].ToUpper().Trim() == "EXECUTENONQUERY")
                    {
                        // The connection was opened above, so this check finds it open and does
                        // not open it again.
                        if (comm.Connection.State != ConnectionState.Open)
                        {
                            comm.Connection.Open();   //打开连接
                        }
                        // ExecuteNonQuery runs the procedure once. Output values are read from
                        // comm.Parameters after it returns.
                        comm.ExecuteNonQuery();

                        for (int i = 0; i < comm.Parameters.Count; i++)
                        {
                            // Here every non-input parameter is returned, including cursors, which
                            // come back as the provider's cursor value rather than a table.
                            if (comm.Parameters[i].Direction != ParameterDirection.Input)
                            {
                                //字段都要大写
                                dicReturn[comm.Parameters[i].ParameterName] = comm.Parameters[i].Value;
                            }
                        }
                        conn.Close();
                        return dicReturn;
                    }

                }
            }
            catch  
            {
                // On failure the connection is closed before rethrowing. On success it is closed
                // in each branch before returning.
                if (conn.State == ConnectionState.Open) conn.Close();
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    // Unlike the other methods, this logs whenever tracing is on, even when guid
                    // is empty.
                    DBHelper.WriteExcuteLogIntoCache(dtStart, guid, sbSql.ToString());
                }

            }
            return null;
        }



        /// <summary>
        /// 使用调试代码，Key是不带冒号的数据字段
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="idic"></param>
        /// <returns></returns>
        public static string DebugSql(string strSql, IDictionary<string, string> idic)
        {
            string strResult = "";
            strResult = strSql;
            // Example: "SELECT * FROM T WHERE ID = :ID" with {"ID": "5"} becomes "SELECT * FROM T
            // WHERE ID = '5'". Each key is substituted in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> fld in idic)
            {
                // This is for debug output only. The SQL actually sent still uses bound
                // parameters. Keys are given without a prefix, and both "@key" and ":key" forms
                // are replaced with the quoted value. Replacement is plain text, so key "ID" also
                // rewrites the start of ":ID2".
                strResult = strResult.Replace("@" + fld.Key, "'" + fld.Value + "'");
                strResult = strResult.Replace(":" + fld.Key, "'" + fld.Value + "'");
            }
            return strResult;
        }

        /// <summary>
        /// 使用调试代码，Key是不带冒号的数据字段
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="idic"></param>
        /// <returns></returns>
        public static string DebugSql(string strSql, IDictionary<string, object> idic)
        {
            string strResult = "";
            strResult = strSql;
            // Convert.ToString formats each value with the current culture. {"ID": 5} turns "@ID"
            // into '5', and a DateTime prints in the local date format.
            foreach (KeyValuePair<string, object> fld in idic)
            {
                // Only the "@key" form is replaced here. ":key" placeholders stay as they are in
                // the debug text. A null value prints as ''.
                strResult = strResult.Replace("@" + fld.Key, "'" + Convert.ToString(fld.Value) + "'");
            }
            return strResult;
        }
        #endregion
        /// <summary>
        /// 查询第一行与第一列
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="guid"></param>
        /// <param name="iDic"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static object QueryDataToScalar(string strSQL, IDictionary<string, string> iDic, string guid, string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, iDic));
                Gateway ga;
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, string> d in iDic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                // Returns the first column of the first row as an object.
                var pf = csSec.ToScalar();

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 查询第一行与第一列
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="guid"></param>
        /// <param name="iDic"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public static object QueryDataToScalarByTrans(string strSQL, IDictionary<string, string> iDic, string guid, DbTransaction trans = null)
        {
            DateTime dtStart = DateTime.Now;
            // Always uses the default gateway, since a transaction belongs to one connection.
            Gateway ga = Gateway.Default;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, iDic));
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);
                // With trans, the scalar is read inside that transaction, so it sees changes that
                // transaction has made but not yet committed.
                if (trans != null)
                    csSec = csSec.SetTransaction(trans);
                foreach (KeyValuePair<string, string> d in iDic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                var pf = csSec.ToScalar();

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// Counts rows for strSQL and its parameters through GetRowCount(false) on the chosen
        /// gateway. Gateway selection, string binding and logging are the same as in
        /// QueryDataToScalar.
        /// </summary>
        public static int QueryDataToRowCount(string strSQL, IDictionary<string, string> iDic, string guid, string conn = null)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, iDic));
                Gateway ga;
                if (conn != null)
                    ga = new Gateway(conn);
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, string> d in iDic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                // The row count is computed by the gateway for this SQL and these parameters.
                var pf = csSec.GetRowCount(false);

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 查询行数
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="guid"></param>
        /// <param name="iDic"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public static int QueryDataToRowCountByTrans(string strSQL, IDictionary<string, string> iDic, string guid, DbTransaction trans = null)
        {
            DateTime dtStart = DateTime.Now;
            // The transactional variant has no conn parameter and always counts through
            // Gateway.Default.
            Gateway ga = Gateway.Default;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, iDic));
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);
                if (trans != null)
                    csSec = csSec.SetTransaction(trans);
                foreach (KeyValuePair<string, string> d in iDic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                var pf = csSec.GetRowCount(false);

                return pf;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        #region 从只读数据库获取数据
        /// <summary>
        /// 从备机数据库获取数据
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="list1"></param>
        /// <param name="guid"></param>
        /// <param name="conn_key"></param>
        /// <returns></returns>
        public static DataTable QueryDataByVairableFromRO(string strSQL, List<Parameter> list1, string guid, string conn_key)
        { 
            DateTime dtStart = DateTime.Now;
            try
            {
                Gateway ga;
                // An unknown conn_key falls back to the default gateway, so the query still runs,
                // just not against the read-only source.
                if(Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;
                // The section is built on the business gateway that was found, or on the default
                // one when conn_key is not registered. The returned table does not show which
                // gateway was used.
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                // This uses the same type table as the other list-based queries, including the
                // separate NUMBER test and no BINARY branch.
                foreach (Parameter p in list1)
                {
                    //浮点型不需要设置长度
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName,
                            DbType.DateTime, p.parameterValue);
                    }
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }


        }

        /// <summary>
        /// 根据输入的变量查询数据
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="idic"></param>
        /// <param name="guid"></param>
        /// <param name="conn_key"></param>
        /// <returns></returns>
        public static DataTable QueryDataByVairableFromRO(string strSQL, IDictionary<string, object> idic, string guid, string conn_key)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                // The key must match a BusinessGateways entry exactly. Any other key silently uses
                // Gateway.Default, as in the list overload.
                if (Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 根据输入的变量查询数据
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="idic"></param>
        /// <param name="guid"></param>
        /// <param name="conn_key"></param>
        /// <returns></returns>
        public static DataTable QueryDataByVairableFromRO(string strSQL, IDictionary<string, string> idic, string guid, string conn_key)
        {
            DateTime dtStart = DateTime.Now;
            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                if (Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(strSQL);

                foreach (KeyValuePair<string, string> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                return dt;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }

            }
        }

        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数自定义传入。
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="totalCount">结果集记录总数。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="list1"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn_key"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataWithCountFromRO(
            string strSQL,
            int totalCount,
            int pageNo,
            List<Parameter> list1,
            string guid,
            string conn_key,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {

                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                // Same fallback as above: a missing key sends the paged query to the default
                // database.
                if (Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;

                #region 生成分页表

                rowsCount = totalCount;

                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                // For example, pageNo 4 with pageCount 25 gives startNo 76 and endNo 100, so the
                // page holds rows 76 through 100.
                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                // The wrapped statement runs on the gateway chosen by conn_key, so both the row
                // numbering and the page rows come from that database.
                CustomSqlSection csSec = ga.FromCustomSql(paginatedStrSQL);

                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.DateTime, p.parameterValue);
                    }
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }


        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数自定义传入。
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="totalCount">结果集记录总数。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="idic"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn_key"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataWithCountFromRO(
            string strSQL,
            int totalCount,
            int pageNo,
            IDictionary<string, object> idic,
            string guid,
            string conn_key,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                if (Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;
                #region 生成分页表

                rowsCount = totalCount;

                // For example, totalCount 100 at pageCount 25 leaves remainder 0, so TOTAL_PAGE is
                // 4. A totalCount of 101 leaves remainder 1, so TOTAL_PAGE is 5.
                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                CustomSqlSection csSec = ga.FromCustomSql(paginatedStrSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }



        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数根据SQL执行
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="list1"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn_key"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataByVairableFromRO(
            string strSQL,
            int pageNo,
            List<Parameter> list1,
            string guid,
            string conn_key = null,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {
                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                // The count is built from the unwrapped SQL. It runs on the same gateway as the
                // page query, which is chosen just below.
                string countStrSQL = "SELECT count(1) from (" + paginatedStrSQL + ")";

                // conn_key defaults to null here, and null uses the default gateway.
                if (conn_key != null && Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(countStrSQL);

                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec.AddInputParameter(p.parameterName, System.Data.DbType.DateTime, p.parameterValue);
                    }
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                rowsCount = (dt.Rows.Count > 0) ? int.Parse(dt.Rows[0][0].ToString()) : 0;

                #region 生成分页表
                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                // For example, pageNo 1 with the default pageCount 30 gives startNo 1 and endNo
                // 30, the first 30 rows.
                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                CustomSqlSection csSec2 = ga.FromCustomSql(paginatedStrSQL);

                foreach (Parameter p in list1)
                {
                    if (p.parameterType == "NUMBER")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.VarNumeric, p.parameterValue);
                    }


                    if (p.parameterType == "INTEGER")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.Int32, p.parameterValue);
                    }
                    else if (p.parameterType == "VARCHAR2")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "NVARCHAR2")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.String, p.parameterValue, p.parameterSize);
                    }
                    else if (p.parameterType == "DATETIME")
                    {
                        csSec2.AddInputParameter(p.parameterName, System.Data.DbType.DateTime, p.parameterValue);
                    }
                }

                DataTable dt2 = csSec2.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt2;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }


        /// <summary>
        /// 使用数据库自带的ROWNUM方式来分页,带表记录数根据SQL执行。
        /// SQL语句最外层不能带有ORDER BY
        /// </summary>
        /// <param name="strSQL">传入的SQL语句。</param>
        /// <param name="pageNo">当前页数。</param>
        /// <param name="idic"></param>
        /// <param name="guid">操作 GUID。</param>
        /// <param name="conn_key"></param>
        /// <param name="pageCount"></param>
        /// <returns>包含分页结果的集合，集合中包含TOTAL_PAGE（总页数）、TOTAL_COUNT（总记录数）、DT_RESULT（当前页记录）</returns>
        public static IDictionary<string, object> QueryPageDataByVairableFromRO(
            string strSQL,
            int pageNo,
            IDictionary<string, object> idic,
            string guid,
            string conn_key,
            int pageCount = 30)
        {
            IDictionary<string, object> dicResults = new Dictionary<string, object>();
            DateTime dtStart = DateTime.Now;
            string paginatedStrSQL = strSQL.ToString();

            try
            {
                System.Diagnostics.Debug.WriteLine(DebugSql(strSQL, idic));
                Gateway ga;
                IDictionary<string, string> dicCountParam = new Dictionary<string, string>();

                int rowsCount = 0,
                    currentPage = 0,
                    numberPerPage = 0;

                numberPerPage = pageCount;
                currentPage = pageNo;

                // The count runs first and decides TOTAL_PAGE before the page query is built.
                string countStrSQL = "SELECT count(1) from (" + paginatedStrSQL + ")";


                // In this overload conn_key has no default value. An unregistered key still falls
                // back to Gateway.Default.
                if (Gateway.BusinessGateways.ContainsKey(conn_key))
                    ga = Gateway.BusinessGateways[conn_key];
                else
                    ga = Gateway.Default;
                CustomSqlSection csSec = ga.FromCustomSql(countStrSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                DataTable dt = csSec.ToDataSet().Tables[0];

                rowsCount = (dt.Rows.Count > 0) ? int.Parse(dt.Rows[0][0].ToString()) : 0;

                #region 生成分页表

                if (rowsCount % numberPerPage == 0)
                {
                    dicResults["TOTAL_PAGE"] = rowsCount / numberPerPage;
                }
                else
                {
                    dicResults["TOTAL_PAGE"] = (rowsCount / numberPerPage) + 1;
                }

                #endregion

                int startNo = (currentPage - 1) * numberPerPage + 1;//分页开始行号
                int endNo = currentPage * numberPerPage;//分页结束行数
                //oracle分页机制
                paginatedStrSQL = "SELECT ROWNUM AS ROWNO, myTable.* FROM (" + paginatedStrSQL + ")myTable where rownum<=" + endNo.ToString();
                paginatedStrSQL = "SELECT /*+ first_rows(" + numberPerPage + ") */ * from (" + paginatedStrSQL + ") where rowno>=" + startNo.ToString();

                CustomSqlSection csSec2 = ga.FromCustomSql(paginatedStrSQL);

                foreach (KeyValuePair<string, object> d in idic)
                {
                    csSec2.AddInputParameter(d.Key, System.Data.DbType.String, (d.Value == null) ? "" : d.Value);
                }

                // dt2 is the page returned to the caller. The count table dt only supplied
                // rowsCount.
                DataTable dt2 = csSec2.ToDataSet().Tables[0];

                dicResults["TOTAL_COUNT"] = rowsCount;
                dicResults["DT_RESULT"] = dt2;
                dicResults[MessageType.消息返回标记] = "1";
                dicResults[MessageType.用户提醒信息] = "查询成功！";

                return dicResults;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (DBHelper.GetTraceConfig())
                {
                    if (guid != string.Empty)
                    {
                        DBHelper.WriteExcuteLogIntoCache(dtStart, guid, strSQL);
                    }
                }
            }
        }
        #endregion
    }
}
