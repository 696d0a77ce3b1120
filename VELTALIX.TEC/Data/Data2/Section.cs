using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VELTALIX.TEC.Data.Data2
{
    /// <summary>
    /// A statement with its parameters, run on its own connection or in a caller's transaction.
    /// </summary>
    public abstract class Section
    {
        protected readonly Gateway gateway;
        protected readonly string commandText;
        protected readonly List<DbParameter> parameters = new List<DbParameter>();
        protected DbTransaction transaction;

        protected Section(Gateway gateway, string commandText)
        {
            this.gateway = gateway;
            this.commandText = commandText;
        }

        protected abstract CommandType CommandType { get; }

        /// <summary>Whether a parameter is sent with the statement.</summary>
        protected virtual bool IsUsed(DbParameter p)
        {
            return true;
        }

        protected void AddParameter(string name, DbType type, object value, int size, ParameterDirection direction)
        {
            DbParameter p = gateway.Factory.CreateParameter();
            p.ParameterName = name.Trim();
            p.DbType = type;
            p.Direction = direction;
            if (size > 0)
                p.Size = size;
            if (direction != ParameterDirection.Output)
                p.Value = ConvertValue(value, type);
            parameters.Add(p);
        }

        /// <summary>Values arrive mostly as strings: they are converted to the declared type, empty ones to NULL.</summary>
        private static object ConvertValue(object value, DbType type)
        {
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            string s = value as string;
            if (s == null)
                return value;
            switch (type)
            {
                case DbType.String:
                case DbType.AnsiString:
                case DbType.StringFixedLength:
                case DbType.AnsiStringFixedLength:
                    return s;
            }
            if (s.Trim() == "")
                return DBNull.Value;
            switch (type)
            {
                case DbType.VarNumeric:
                case DbType.Decimal:
                case DbType.Double:
                case DbType.Single:
                case DbType.Currency:
                    return decimal.Parse(s, CultureInfo.InvariantCulture);
                case DbType.Int16:
                case DbType.Int32:
                    return int.Parse(s, CultureInfo.InvariantCulture);
                case DbType.Int64:
                    return long.Parse(s, CultureInfo.InvariantCulture);
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                    return DateTime.Parse(s, CultureInfo.CurrentCulture);
            }
            return s;
        }

        protected DbCommand CreateCommand(out DbConnection ownConnection)
        {
            DbCommand cmd = gateway.Factory.CreateCommand();
            cmd.CommandText = commandText;
            cmd.CommandType = CommandType;
            foreach (DbParameter p in parameters)
            {
                if (IsUsed(p))
                    cmd.Parameters.Add(p);
            }
            if (transaction != null)
            {
                DbTransaction tran = transaction is GatewayTransaction ? ((GatewayTransaction)transaction).Inner : transaction;
                ownConnection = null;
                cmd.Connection = tran.Connection;
                cmd.Transaction = tran;
            }
            else
            {
                ownConnection = gateway.CreateConnection();
                ownConnection.Open();
                cmd.Connection = ownConnection;
            }
            return cmd;
        }

        protected T Run<T>(Func<DbCommand, T> action)
        {
            DbConnection own;
            using (DbCommand cmd = CreateCommand(out own))
            {
                try
                {
                    return action(cmd);
                }
                finally
                {
                    cmd.Parameters.Clear();
                    if (own != null)
                        own.Dispose();
                }
            }
        }

        public DataSet ToDataSet()
        {
            return Run(cmd =>
            {
                DataSet ds = new DataSet();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        ds.Tables.Add(ReadTable(reader, ds.Tables.Count == 0 ? "Table" : "Table" + ds.Tables.Count, 0, int.MaxValue));
                    } while (reader.NextResult());
                }
                return ds;
            });
        }

        /// <summary>Reads the reader's current result set, skipping <paramref name="skip"/> rows and taking at most <paramref name="take"/>.</summary>
        protected static DataTable ReadTable(DbDataReader reader, string name, int skip, int take)
        {
            DataTable dt = new DataTable(name);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string column = reader.GetName(i);
                for (int n = 1; dt.Columns.Contains(column); n++)
                    column = reader.GetName(i) + n;
                dt.Columns.Add(column, reader.GetFieldType(i));
            }
            object[] values = new object[reader.FieldCount];
            int row = 0;
            while (dt.Rows.Count < take && reader.Read())
            {
                if (row++ < skip)
                    continue;
                reader.GetValues(values);
                dt.Rows.Add(values);
            }
            return dt;
        }

        /// <summary>The first column of the first row.</summary>
        public object ToScalar()
        {
            return Run(cmd => cmd.ExecuteScalar());
        }

        public int ExecuteNonQuery()
        {
            return Run(cmd => cmd.ExecuteNonQuery());
        }
    }

    /// <summary>An SQL statement; :NAME and @NAME markers in it take the parameters of that name.</summary>
    public class CustomSqlSection : Section
    {
        public CustomSqlSection(Gateway gateway, string sql)
            : base(gateway, sql)
        {
        }

        protected override CommandType CommandType
        {
            get { return CommandType.Text; }
        }

        /// <summary>Only the parameters the statement names are sent: callers add every key of their dictionaries.</summary>
        protected override bool IsUsed(DbParameter p)
        {
            return Regex.IsMatch(commandText, "[:@]" + Regex.Escape(p.ParameterName) + @"(?![\w#$])", RegexOptions.IgnoreCase);
        }

        public CustomSqlSection AddInputParameter(string name, DbType type, object value)
        {
            AddParameter(name, type, value, 0, ParameterDirection.Input);
            return this;
        }

        public CustomSqlSection AddInputParameter(string name, DbType type, object value, int size)
        {
            AddParameter(name, type, value, size, ParameterDirection.Input);
            return this;
        }

        public CustomSqlSection SetTransaction(DbTransaction tran)
        {
            transaction = tran;
            return this;
        }

        /// <summary>The number of rows the statement returns; with distinct, of different rows.</summary>
        public int GetRowCount(bool distinct)
        {
            return Run(cmd =>
            {
                HashSet<string> seen = new HashSet<string>();
                int count = 0;
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        if (distinct)
                        {
                            reader.GetValues(values);
                            if (!seen.Add(string.Join("\u0001", Array.ConvertAll(values, Convert.ToString))))
                                continue;
                        }
                        count++;
                    }
                }
                return count;
            });
        }

        /// <summary>Page <paramref name="pageNo"/> (from 1) of <paramref name="pageSize"/> rows of the statement's result.</summary>
        public DataSet ToDataTable(int pageSize, int pageNo, string countSql)
        {
            return Run(cmd =>
            {
                DataSet ds = new DataSet();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    ds.Tables.Add(ReadTable(reader, "Table", Math.Max(pageNo - 1, 0) * pageSize, pageSize));
                }
                return ds;
            });
        }
    }

    /// <summary>
    /// A stored procedure call. Output values come back by parameter name; each cursor parameter
    /// takes, in order, one result set of the call as a DataTable.
    /// </summary>
    public class StoredProcedureSection : Section
    {
        private readonly List<string> cursors = new List<string>();

        public StoredProcedureSection(Gateway gateway, string procedureName)
            : base(gateway, procedureName)
        {
        }

        protected override CommandType CommandType
        {
            get { return CommandType.StoredProcedure; }
        }

        public StoredProcedureSection AddInputParameter(string name, DbType type, object value)
        {
            AddParameter(name, type, value, 0, ParameterDirection.Input);
            return this;
        }

        public StoredProcedureSection AddOutputParameter(string name, DbType type, int size)
        {
            AddParameter(name, type, null, size, ParameterDirection.Output);
            return this;
        }

        public StoredProcedureSection AddCursorParameter(string name)
        {
            cursors.Add(name);
            return this;
        }

        public StoredProcedureSection SetTransaction(DbTransaction tran)
        {
            transaction = tran;
            return this;
        }

        public int ExecuteNonQuery(out Dictionary<string, object> outValues)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            int result = Run(cmd =>
            {
                int rows = -1;
                if (cursors.Count == 0)
                {
                    rows = cmd.ExecuteNonQuery();
                }
                else
                {
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        for (int i = 0; i < cursors.Count; i++)
                        {
                            values[cursors[i]] = ReadTable(reader, cursors[i], 0, int.MaxValue);
                            if (!reader.NextResult())
                                break;
                        }
                    }
                }
                foreach (DbParameter p in cmd.Parameters)
                {
                    if (p.Direction != ParameterDirection.Input)
                        values[p.ParameterName] = p.Value;
                }
                return rows;
            });
            outValues = values;
            return result;
        }
    }
}
