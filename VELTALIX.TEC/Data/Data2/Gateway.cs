using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace VELTALIX.TEC.Data.Data2
{
    /// <summary>
    /// The data gateway: runs SQL and stored procedures through the ADO.NET provider that the
    /// program's connectionStrings entry names (DbProviderFactories, by providerName).
    /// </summary>
    public class Gateway
    {
        /// <summary>Name of the business database's connection string.</summary>
        public static readonly string BusinessDb = "SDPDB";

        private static Gateway _default;
        private static Dictionary<string, Gateway> _businessGateways;

        private readonly DbProviderFactory _factory;
        private readonly string _connectionString;

        /// <summary>
        /// A gateway for the connection string named <paramref name="connName"/> in the program's
        /// connectionStrings; a value that names none is taken as a connection string for the
        /// default gateway's provider.
        /// </summary>
        public Gateway(string connName)
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[connName];
            if (cs != null)
            {
                _factory = DbProviderFactories.GetFactory(cs.ProviderName);
                _connectionString = cs.ConnectionString;
            }
            else
            {
                _factory = Default._factory;
                _connectionString = connName;
            }
        }

        /// <summary>The gateway of the connection string named SDPDB.</summary>
        public static Gateway Default
        {
            get
            {
                if (_default == null)
                {
                    if (ConfigurationManager.ConnectionStrings[BusinessDb] == null)
                        throw new ConfigurationErrorsException("connectionStrings has no entry named " + BusinessDb);
                    _default = new Gateway(BusinessDb);
                }
                return _default;
            }
        }

        /// <summary>One gateway for each connection string of the program, by its name.</summary>
        public static Dictionary<string, Gateway> BusinessGateways
        {
            get
            {
                if (_businessGateways == null)
                {
                    Dictionary<string, Gateway> gateways = new Dictionary<string, Gateway>();
                    foreach (ConnectionStringSettings cs in ConfigurationManager.ConnectionStrings)
                    {
                        if (!string.IsNullOrEmpty(cs.ProviderName) && !gateways.ContainsKey(cs.Name))
                            gateways[cs.Name] = new Gateway(cs.Name);
                    }
                    _businessGateways = gateways;
                }
                return _businessGateways;
            }
        }

        public CustomSqlSection FromCustomSql(string sql)
        {
            return new CustomSqlSection(this, sql);
        }

        public StoredProcedureSection FromStoredProcedure(string procedureName)
        {
            return new StoredProcedureSection(this, procedureName);
        }

        /// <summary>
        /// Opens a connection and begins a transaction on it; the caller commits or rolls back,
        /// which closes the connection.
        /// </summary>
        public DbTransaction BeginTransaction()
        {
            DbConnection conn = CreateConnection();
            conn.Open();
            return new GatewayTransaction(conn.BeginTransaction());
        }

        internal DbConnection CreateConnection()
        {
            DbConnection conn = _factory.CreateConnection();
            conn.ConnectionString = _connectionString;
            return conn;
        }

        internal DbProviderFactory Factory
        {
            get { return _factory; }
        }
    }
}
