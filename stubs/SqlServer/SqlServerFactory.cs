// Stands in for SQL Server's ADO.NET provider factory (System.Data.SqlClient.SqlClientFactory):
// registered in DbProviderFactories under the name "SqlServer", it hands out connections,
// commands and parameters that run the program's T-SQL on PostgreSQL.
using System.Data.Common;

namespace SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection() => new SqlServerConnection();
        public override DbCommand CreateCommand() => new SqlServerCommand();
        public override DbParameter CreateParameter() => new Npgsql.NpgsqlParameter();
        public override DbDataAdapter CreateDataAdapter() => new SqlServerDataAdapter();
    }

    /// <summary>Fills DataTables through a SqlServerCommand.</summary>
    public sealed class SqlServerDataAdapter : DbDataAdapter
    {
    }
}
