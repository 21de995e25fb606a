// Stands in for SQL Server's command (System.Data.SqlClient.SqlCommand): rewrites the T-SQL the
// program sends (TSql.Rewrite) and runs it on PostgreSQL through Npgsql. A bit column is smallint
// on PostgreSQL, so bool parameters go as 0/1 (and a scalar bit reads back as Boolean); DateTime
// parameters go as timestamp, whatever their kind.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServer
{
    public sealed class SqlServerCommand : DbCommand
    {
        private readonly NpgsqlCommand inner = new NpgsqlCommand();
        private SqlServerConnection connection;

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set
            {
                connection = (SqlServerConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => inner.Transaction;
            set => inner.Transaction = (NpgsqlTransaction)value;
        }

        public override void Cancel() => inner.Cancel();
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();

        private void Translate()
        {
            inner.CommandText = TSql.Rewrite(CommandText);
            foreach (NpgsqlParameter p in inner.Parameters)
            {
                // SQL Server's datetime keeps no kind: a UTC DateTime is stored as it reads
                if (p.Value is DateTime utc && utc.Kind == DateTimeKind.Utc)
                    p.Value = DateTime.SpecifyKind(utc, DateTimeKind.Unspecified);
                if (p.Value is bool b)
                {
                    p.DbType = DbType.Int16;
                    p.Value = (short)(b ? 1 : 0);
                }
                else if (p.DbType == DbType.Boolean)
                    p.DbType = DbType.Int16;
                else if (p.DbType == DbType.DateTime)
                    p.DbType = DbType.DateTime2;
            }
        }

        public override int ExecuteNonQuery()
        {
            Translate();
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            Translate();
            object value = inner.ExecuteScalar();
            return value is short bit ? (object)(bit != 0) : value;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Translate();
            return new SqlServerDataReader(inner.ExecuteReader(behavior), TSql.NameCase(CommandText));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
