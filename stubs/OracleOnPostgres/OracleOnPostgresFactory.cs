// Stands in for the Oracle ADO.NET provider: hands out Npgsql (PostgreSQL 15 + orafce) objects whose commands rewrite the Oracle SQL PostgreSQL can't take.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace OracleOnPostgres
{
    /// <summary>The provider registered as "OracleOnPostgres" in system.data/DbProviderFactories.</summary>
    public sealed class OracleOnPostgresFactory : DbProviderFactory
    {
        public static readonly OracleOnPostgresFactory Instance = new OracleOnPostgresFactory();

        static OracleOnPostgresFactory()
        {
            // Oracle DATE has no time zone: every DateTime goes to and comes from "timestamp".
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public override DbConnection CreateConnection() { return new OracleOnPostgresConnection(new NpgsqlConnection()); }
        public override DbCommand CreateCommand() { return new OracleOnPostgresCommand(new NpgsqlCommand()); }
        public override DbParameter CreateParameter() { return new NpgsqlParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new OracleOnPostgresDataAdapter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new NpgsqlConnectionStringBuilder(); }
    }

    public sealed class OracleOnPostgresDataAdapter : DbDataAdapter { }

    public sealed class OracleOnPostgresConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner;
        internal OracleOnPostgresConnection(NpgsqlConnection inner) { Inner = inner; }

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override int ConnectionTimeout { get { return Inner.ConnectionTimeout; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbProviderFactory DbProviderFactory { get { return OracleOnPostgresFactory.Instance; } }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new OracleOnPostgresTransaction(this, Inner.BeginTransaction(isolationLevel));
        }
        protected override DbCommand CreateDbCommand() { return new OracleOnPostgresCommand(new NpgsqlCommand()) { Connection = this }; }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class OracleOnPostgresTransaction : DbTransaction
    {
        internal readonly NpgsqlTransaction Inner;
        private readonly OracleOnPostgresConnection connection;
        internal OracleOnPostgresTransaction(OracleOnPostgresConnection connection, NpgsqlTransaction inner) { this.connection = connection; Inner = inner; }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class OracleOnPostgresCommand : DbCommand
    {
        private readonly NpgsqlCommand inner;
        private OracleOnPostgresConnection connection;
        private OracleOnPostgresTransaction transaction;
        internal OracleOnPostgresCommand(NpgsqlCommand inner) { this.inner = inner; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OracleOnPostgresConnection)value; inner.Connection = connection == null ? null : connection.Inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (OracleOnPostgresTransaction)value; inner.Transaction = transaction == null ? null : transaction.Inner; }
        }

        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new NpgsqlParameter(); }

        public override int ExecuteNonQuery()
        {
            Ready();
            if (CommandType != CommandType.StoredProcedure)
                return inner.ExecuteNonQuery();
            // An Oracle procedure's OUT parameters are the columns of the function's one row here.
            using (NpgsqlDataReader reader = inner.ExecuteReader())
            {
                if (reader.Read())
                    for (int i = 0; i < reader.FieldCount; i++)
                        foreach (NpgsqlParameter p in inner.Parameters)
                            if (p.Direction != ParameterDirection.Input && string.Equals(p.ParameterName.TrimStart(':', '@'), reader.GetName(i), StringComparison.OrdinalIgnoreCase))
                                p.Value = OracleOnPostgresDataReader.Number(reader.GetValue(i));
            }
            return -1;
        }
        public override object ExecuteScalar() { Ready(); return OracleOnPostgresDataReader.Number(inner.ExecuteScalar()); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Ready();
            return new OracleOnPostgresDataReader(inner.ExecuteReader(behavior));
        }

        /// <summary>Hands the rewritten SQL and the parameters, bound as Oracle binds them, to Npgsql.</summary>
        private void Ready()
        {
            // A procedure is called as the function of that name, with the IN parameters in the order they were added.
            inner.CommandText = CommandType != CommandType.StoredProcedure ? OracleSql.Rewrite(CommandText) : "SELECT * FROM " + CommandText + "("
                + string.Join(", ", inner.Parameters.Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput)
                    .Select(p => "@" + p.ParameterName.TrimStart(':', '@'))) + ")";
            foreach (NpgsqlParameter p in inner.Parameters)
            {
                if (p.Direction != ParameterDirection.Input && p.Direction != ParameterDirection.InputOutput)
                    continue;
                object v = p.Value;
                if (v is DateTime && (p.DbType == DbType.String || p.DbType == DbType.AnsiString))
                    v = ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff");
                else if (v != null && !(v is string) && !(v is DBNull) && (p.DbType == DbType.String || p.DbType == DbType.AnsiString))
                    v = Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                // Oracle takes '' as NULL; a bound string goes as text, which schema.sql's casts turn into the number or date the SQL wants.
                if (v is string)
                {
                    p.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Text;
                    p.Value = ((string)v).Length == 0 ? DBNull.Value : v;
                }
                else if (v == null)
                    p.Value = DBNull.Value;
            }
        }

        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
