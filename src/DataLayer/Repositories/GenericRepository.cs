/*
 * Builds SQL from a DTO type's attributes and runs it through Dapper, on a connection opened from
 * the configured provider factory for each call. Table, Key and Columns read those attributes by
 * reflection every time they are needed. Update, Delete and UpdateDeleteCustom capture the
 * affected rows around the write, and every successful write passes old and new values to Audit on
 * the same connection. Write methods log exceptions and return false, while Get, GetAll and the
 * Query methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Dapper;
using Newtonsoft.Json;
using time.track.Attributes;
using static time.track.utils.Shared;

namespace DataLayer.Repositories
{
    /// <summary>
    /// Dapper reads and writes of the DTOs: the table is the class's [TableName], the key its [Key]
    /// property, the columns its other public properties of simple types that are not [NotMapped].
    /// Deletes stamp deletedAt where the table has it. Every write adds an AuditLog row with the
    /// signed-in employee, app, IP address, browser and device set on the repository.
    /// </summary>
    public class GenericRepository
    {
        /// <summary>
        /// The DbProviderFactories name of the database provider: web.config's appSettings
        /// "DatabaseProvider", System.Data.SqlClient when it is not set.
        /// </summary>
        public static string ProviderName { get; set; } = ConfigurationManager.AppSettings["DatabaseProvider"] ?? "System.Data.SqlClient";

        /// <summary>
        /// Each method opens its own connection from this string, and no connection is kept between
        /// calls.
        /// </summary>
        private readonly string connectionString;

        public bool SendToCloud { get; set; }
        /// <summary>
        /// These values are read when each audit row is written, so they must be set before a write
        /// to be recorded; IdEmployees stays Guid.Empty until it is set.
        /// </summary>
        public Guid IdEmployees { get; set; }
        public string IpAddress { get; set; }
        public string App { get; set; }
        public string BrowserInfo { get; set; }
        public string DeviceInfo { get; set; }

        public GenericRepository(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>An open connection of the configured provider.</summary>
        public static DbConnection OpenConnection(string connectionString)
        {
            // GetFactory throws when ProviderName is not a registered provider. The connection is
            // returned already open, and the caller must dispose it.
            var connection = DbProviderFactories.GetFactory(ProviderName).CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        public T Get<T>(Guid? id)
        {
            // When no row has the key, QueryFirstOrDefault gives default(T), which is null for a
            // class.
            using (var connection = OpenConnection(connectionString))
                return connection.QueryFirstOrDefault<T>($"SELECT * FROM [{Table<T>()}] WHERE [{Key(typeof(T)).Name}] = @id", new { id });
        }

        /// <summary>
        /// The rows not deleted (when onlyNotDeleted and the table has deletedAt), narrowed by
        /// extraWhere, a fragment that starts with AND, and sorted by orderBy when given.
        /// </summary>
        public IEnumerable<T> GetAll<T>(string orderBy = null, bool onlyNotDeleted = true, string extraWhere = "")
        {
            // WHERE 1 = 1 lets every later clause, including extraWhere, start with AND.
            string sql = $"SELECT * FROM [{Table<T>()}] WHERE 1 = 1";
            if (onlyNotDeleted && HasDeletedAt(typeof(T)))
                sql += " AND deletedAt IS NULL";
            // extraWhere is pasted into the SQL text exactly as given, with no parameters bound
            // for it.
            sql += " " + extraWhere;
            if (!string.IsNullOrEmpty(orderBy))
                sql += " ORDER BY " + orderBy;

            // Dapper's Query buffers by default, so all rows are read before the connection is
            // disposed.
            using (var connection = OpenConnection(connectionString))
                return connection.Query<T>(sql);
        }

        public bool Insert<T>(T dto)
        {
            // Columns includes the key, so the dto must already carry its id. Each parameter name
            // matches a property name so Dapper can bind it from the dto.
            var columns = Columns(typeof(T));
            string sql = $"INSERT INTO [{Table<T>()}] ({string.Join(", ", columns.Select(c => "[" + c.Name + "]"))}) VALUES ({string.Join(", ", columns.Select(c => "@" + c.Name))})";
            try
            {
                using (var connection = OpenConnection(connectionString))
                {
                    // The audit row is written only after a successful insert, with no old values.
                    bool inserted = connection.Execute(sql, dto) > 0;
                    if (inserted)
                        Audit(connection, "Insert", Table<T>(), KeyValue(dto), null, Values(dto));
                    return inserted;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Insert " + Table<T>(), ex);
                return false;
            }
        }

        /// <summary>Writes every column of the row with the dto's key; a table without a key has one row.</summary>
        public bool Update<T>(T dto)
        {
            var key = Key(typeof(T));
            // The key is left out of SET and used only in WHERE. With no key there is no WHERE
            // clause, so the UPDATE rewrites every row.
            var columns = Columns(typeof(T)).Where(c => c != key);
            string where = key == null ? "" : $" WHERE [{key.Name}] = @{key.Name}";
            string sql = $"UPDATE [{Table<T>()}] SET {string.Join(", ", columns.Select(c => $"[{c.Name}] = @{c.Name}"))}{where}";
            try
            {
                using (var connection = OpenConnection(connectionString))
                {
                    // Old values are read before the update using the same WHERE and dto, so the
                    // audit can show both before and after. FirstOrDefault keeps only the first
                    // row.
                    var old = connection.Query($"SELECT * FROM [{Table<T>()}]{where}", dto).Cast<IDictionary<string, object>>().FirstOrDefault();
                    bool updated = connection.Execute(sql, dto) > 0;
                    if (updated)
                        Audit(connection, "Update", Table<T>(), KeyValue(dto), old, Values(dto));
                    return updated;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Update " + Table<T>(), ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes the rows whose key (or keyColumn, when given) is id: a soft delete that stamps
        /// deletedAt where the table has it, else the rows are removed.
        /// </summary>
        public bool Delete<T>(Guid? id, string keyColumn = null)
        {
            var key = Key(typeof(T));
            // keyColumn replaces the key in the WHERE, for example to delete every link row of one
            // parent id. key still names the column whose value is logged for each row.
            string column = keyColumn ?? key.Name;
            string table = Table<T>();
            bool soft = HasDeletedAt(typeof(T));
            // A soft delete skips rows that already carry deletedAt, so deleting twice returns
            // false and writes no second audit row.
            string where = $" WHERE [{column}] = @id" + (soft ? " AND deletedAt IS NULL" : "");
            string sql = soft
                ? $"UPDATE [{table}] SET deletedAt = @now{where}"
                : $"DELETE FROM [{table}]{where}";
            try
            {
                using (var connection = OpenConnection(connectionString))
                {
                    // Rows are captured before the statement runs, because a soft-deleted row
                    // falls out of the filter and a hard-deleted one is gone. Each captured row
                    // gets its own audit entry.
                    var rows = connection.Query($"SELECT * FROM [{table}]{where}", new { id }).Cast<IDictionary<string, object>>().ToList();
                    bool deleted = connection.Execute(sql, new { id, now = DateTime.Now }) > 0;
                    foreach (var row in rows)
                        Audit(connection, "Delete", table, ValueOf(row, key?.Name), row, null);
                    return deleted;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Delete " + table, ex);
                return false;
            }
        }

        public IEnumerable<T> QueryCustom<T>(string sql, object param = null)
        {
            using (var connection = OpenConnection(connectionString))
                return connection.Query<T>(sql, param);
        }

        public T QueryScalar<T>(string sql, object param = null)
        {
            using (var connection = OpenConnection(connectionString))
                return connection.ExecuteScalar<T>(sql, param);
        }

        public IEnumerable<TReturn> QueryMultipleObjects<TReturn>(string query, Type[] types, Func<object[], TReturn> map, object param = null, string splitOn = "Id")
        {
            using (var connection = OpenConnection(connectionString))
                return connection.Query(query, types, map, param, splitOn: splitOn);
        }

        /// <summary>
        /// Runs an UPDATE over the rows selectSql returns (read before the update, since the update
        /// may take them out of its own filter) and audits each of them by its keyColumn in tableName.
        /// True when the statements ran.
        /// </summary>
        public bool UpdateDeleteCustom(string updateSql, string keyColumn, string tableName, string selectSql)
        {
            try
            {
                using (var connection = OpenConnection(connectionString))
                {
                    // With an empty selectSql no rows are captured and nothing is audited, but the
                    // update still runs.
                    var rows = string.IsNullOrEmpty(selectSql)
                        ? new List<IDictionary<string, object>>()
                        : connection.Query(selectSql).Cast<IDictionary<string, object>>().ToList();
                    connection.Execute(updateSql);
                    foreach (var row in rows)
                    {
                        object id = ValueOf(row, keyColumn);
                        // Each row is read again after the update to supply its new values. A row
                        // the update no longer matches by key gives null new values.
                        var changed = connection.Query($"SELECT * FROM [{tableName}] WHERE [{keyColumn}] = @id", new { id }).Cast<IDictionary<string, object>>().FirstOrDefault();
                        Audit(connection, "Update", tableName, id, row, changed);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("UpdateDeleteCustom " + tableName, ex);
                return false;
            }
        }

        private void Audit(DbConnection connection, string action, string tableName, object recordId, IDictionary<string, object> oldValues, IDictionary<string, object> newValues)
        {
            // Writes to AuditLog itself are not audited.
            if (tableName == AuditTable)
                return;

            // This runs inside the caller's try on the same connection, with no transaction. If
            // this insert throws, the write method logs it and returns false even though its main
            // statement has already run.
            connection.Execute(
                "INSERT INTO AuditLog (idAuditLog, action, actionDate, tableName, recordId, oldValues, newValues, idEmployees, app, ipAddress, browserInfo, deviceInfo, createdAt) " +
                "VALUES (@IdAuditLog, @Action, @ActionDate, @TableName, @RecordId, @OldValues, @NewValues, @IdEmployees, @App, @IpAddress, @BrowserInfo, @DeviceInfo, @ActionDate)",
                new
                {
                    IdAuditLog = Guid.NewGuid(),
                    Action = action,
                    ActionDate = DateTime.Now,
                    TableName = tableName,
                    RecordId = recordId?.ToString(),
                    OldValues = oldValues == null ? null : JsonConvert.SerializeObject(oldValues),
                    NewValues = newValues == null ? null : JsonConvert.SerializeObject(newValues),
                    IdEmployees,
                    App,
                    IpAddress,
                    BrowserInfo,
                    DeviceInfo
                });
        }

        private const string AuditTable = "AuditLog";

        private static string Table<T>()
        {
            // The attribute is read without inheritance (false), so a subclass needs its own
            // [TableName].
            return typeof(T).GetCustomAttribute<TableNameAttribute>(false)?.Name
                ?? throw new InvalidOperationException(typeof(T).Name + " has no [TableName]");
        }

        private static PropertyInfo Key(Type type)
        {
            // The first [Key] property among the mapped columns is used. A [Key] on a [NotMapped]
            // or non-simple property is not found.
            return Columns(type).FirstOrDefault(p => p.IsDefined(typeof(KeyAttribute), true));
        }

        private static bool HasDeletedAt(Type type)
        {
            // The name is matched case-insensitively, so DeletedAt and deletedAt both turn on soft
            // deletes.
            return Columns(type).Any(p => p.Name.Equals("DeletedAt", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The public read/write properties of simple types that are not [NotMapped].</summary>
        private static List<PropertyInfo> Columns(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                    && !p.IsDefined(typeof(NotMappedAttribute), true) && IsSimple(p.PropertyType))
                .ToList();
        }

        private static bool IsSimple(Type type)
        {
            // Nullable types are unwrapped first, so int? and Guid? count as simple.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime)
                || type == typeof(decimal) || type == typeof(byte[]) || type == typeof(TimeSpan) || type == typeof(DateTimeOffset);
        }

        private static object KeyValue<T>(T dto)
        {
            return Key(typeof(T))?.GetValue(dto);
        }

        private static IDictionary<string, object> Values<T>(T dto)
        {
            return Columns(typeof(T)).ToDictionary(c => c.Name, c => c.GetValue(dto));
        }

        private static object ValueOf(IDictionary<string, object> row, string column)
        {
            // The column is found case-insensitively, and an absent column or null name gives
            // null.
            return column == null ? null : row.FirstOrDefault(c => c.Key.Equals(column, StringComparison.OrdinalIgnoreCase)).Value;
        }
    }
}
