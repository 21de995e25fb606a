// Stands in for SQL Server's connection (System.Data.SqlClient.SqlConnection): takes the SQL
// Server connection string "Data Source=host[,port];Initial Catalog=db;User ID=u;Password=p" and
// opens the PostgreSQL database of that name on that host. Without a catalog it opens the
// server's "postgres" database. Database names are folded to lower case, as PostgreSQL folds the
// unquoted name in CREATE DATABASE.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServer
{
    public sealed class SqlServerConnection : DbConnection
    {
        private string connectionString = "";

        internal NpgsqlConnection Inner { get; } = new NpgsqlConnection();

        public SqlServerConnection() { }

        public SqlServerConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            // Returns the string exactly as set, password included, even after Open; SqlConnection
            // drops the password from it once open unless Persist Security Info is true.
            get => connectionString;
            set
            {
                connectionString = value ?? "";
                Inner.ConnectionString = ToNpgsql(connectionString);
            }
        }

        /// <summary>Translates the SQL Server keys; any other key fails.</summary>
        internal static string ToNpgsql(string sqlServer)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = sqlServer };
            var target = new NpgsqlConnectionStringBuilder { Database = "postgres" };
            foreach (string key in source.Keys)
            {
                string value = source[key].ToString();
                switch (key.ToLowerInvariant())
                {
                    case "data source":
                    case "server":
                        var hostPort = value.Split(',');
                        target.Host = hostPort[0].Trim();
                        if (hostPort.Length > 1) target.Port = int.Parse(hostPort[1].Trim());
                        break;
                    case "initial catalog":
                    case "database":
                        target.Database = value.ToLowerInvariant();
                        break;
                    case "user id":
                    case "uid":
                        target.Username = value;
                        break;
                    case "password":
                    case "pwd":
                        target.Password = value;
                        break;
                    // Keys that SqlConnection accepts, such as Integrated Security, Encrypt or
                    // Connect Timeout, throw here, and a named instance in Data Source
                    // (host\instance) is taken whole as a host name.
                    default:
                        throw new ArgumentException("SQL Server stand-in: connection string key not supported: " + key);
                }
            }
            return target.ConnectionString;
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName.ToLowerInvariant());
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SqlServerCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
