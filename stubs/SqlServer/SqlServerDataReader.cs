// Stands in for SQL Server's data reader (System.Data.SqlClient.SqlDataReader) over Npgsql's.
// PostgreSQL folds unquoted names to lower case; a result column whose name the statement spells
// (an alias such as "AS Count", or "e.idEmployees") gets that spelling back, as SQL Server gives
// it. Integer and bit getters convert as SQL Server's types would read; a bit column (smallint
// here, the type only bit is given) reads back as Boolean.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace SqlServer
{
    public sealed class SqlServerDataReader : DbDataReader
    {
        private readonly DbDataReader inner;
        private readonly Dictionary<string, string> names;

        internal SqlServerDataReader(DbDataReader inner, Dictionary<string, string> names)
        {
            this.inner = inner;
            this.names = names;
        }

        public override string GetName(int ordinal)
        {
            string name = inner.GetName(ordinal);
            return names.TryGetValue(name, out var spelled) ? spelled : name;
        }

        public override DataTable GetSchemaTable()
        {
            var table = inner.GetSchemaTable();
            if (table != null)
            {
                table.Columns["ColumnName"].ReadOnly = false;
                table.Columns["DataType"].ReadOnly = false;
                foreach (DataRow row in table.Rows)
                {
                    row["ColumnName"] = GetName(Convert.ToInt32(row["ColumnOrdinal"]));
                    row["DataType"] = GetFieldType(Convert.ToInt32(row["ColumnOrdinal"]));
                }
            }
            return table;
        }

        public override int Depth => inner.Depth;
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(inner.GetValue(ordinal));
        public override byte GetByte(int ordinal) => Convert.ToByte(inner.GetValue(ordinal));
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        /// <summary>
        /// Gives PostgreSQL's type names, such as integer or text, not SQL Server's, such as int or
        /// nvarchar.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(inner.GetValue(ordinal));
        public override double GetDouble(int ordinal) => Convert.ToDouble(inner.GetValue(ordinal));
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override Type GetFieldType(int ordinal) => IsBit(ordinal) ? typeof(bool) : inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => Convert.ToSingle(inner.GetValue(ordinal));
        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
        /// <summary>
        /// These integer getters, like GetDecimal, GetDouble and GetFloat, convert any numeric
        /// value. SqlDataReader throws InvalidCastException when the column's type differs, such as
        /// GetInt32 on a bigint column.
        /// </summary>
        public override short GetInt16(int ordinal) => Convert.ToInt16(inner.GetValue(ordinal));
        public override int GetInt32(int ordinal) => Convert.ToInt32(inner.GetValue(ordinal));
        public override long GetInt64(int ordinal) => Convert.ToInt64(inner.GetValue(ordinal));
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override string GetString(int ordinal) => inner.GetString(ordinal);
        public override object GetValue(int ordinal) => IsBit(ordinal) && !inner.IsDBNull(ordinal) ? (object)(inner.GetInt16(ordinal) != 0) : inner.GetValue(ordinal);

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        /// <summary>
        /// Every smallint column counts as bit. A column declared TINYINT or SMALLINT therefore
        /// also reads back as Boolean, where SqlDataReader would give Byte or Int16.
        /// </summary>
        private bool IsBit(int ordinal) => inner.GetFieldType(ordinal) == typeof(short);
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
        public override bool NextResult() => inner.NextResult();
        public override bool Read() => inner.Read();
        public override void Close() => inner.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
