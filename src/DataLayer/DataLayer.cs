using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using static time.track.utils.Shared;

namespace DataLayer
{
    /// <summary>
    /// The DataTable layer behind Logic.DbMethods: pages read its tables by column name, so every
    /// query names its columns as the pages read them. Values always go in as parameters; ids come
    /// in as strings and go to the database as Guid, flags as 1/0 (bit).
    /// </summary>
    public partial class DataLayer
    {
        public string ConnectionString { get; private set; }
        public string CloudConnectionString { get; private set; }
        public string ClientID { get; private set; }
        public string PicturesLocation { get; private set; }
        public bool UseCloud { get; private set; }
        private bool SendToCloud { get; set; }

        /// <summary>Types of the commands sent to the devices (CommandsDevices.type).</summary>
        public enum CommandsDevicesType
        {
            FV = 0,
            Access = 1
        }

        /// <summary>
        /// Without the cloud the connection string is the client's own database. With the cloud it
        /// is the cloud database, and the client's database is the one its account names; no match
        /// leaves ConnectionString empty.
        /// </summary>
        public DataLayer(string clientID, string picturesLocation, string sqlConnectionString, bool useCloud)
        {
            ClientID = clientID;
            PicturesLocation = picturesLocation;
            UseCloud = useCloud;
            if (!useCloud)
            {
                ConnectionString = sqlConnectionString;
                CloudConnectionString = "";
                return;
            }

            CloudConnectionString = sqlConnectionString;
            ConnectionString = "";
            if (string.IsNullOrEmpty(clientID))
            {
                ConnectionString = sqlConnectionString;
                return;
            }
            try
            {
                DataTable dt = GetDataTable(CloudConnectionString,
                    "SELECT ConnectionString FROM Accounts WHERE Client_id = @ClientId AND AccountType_id = @AccountType AND state > 0",
                    new { ClientId = clientID, AccountType = "TIMETRACK_CLOUD" });
                if (dt.Rows.Count > 0)
                    ConnectionString = dt.Rows[0]["ConnectionString"].ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public void SetSendToCloud(bool sendToCloud)
        {
            SendToCloud = sendToCloud;
        }

        #region Database access

        private static DbConnection OpenConnection(string connectionString)
        {
            return Repositories.GenericRepository.OpenConnection(connectionString);
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, object param)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            if (param != null)
            {
                // a dictionary names its parameters by key (for column lists built in code)
                var values = param as IDictionary<string, object> ?? param.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(param, null));
                foreach (var pair in values)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@" + pair.Key;
                    object value = pair.Value;
                    // bit columns take 1/0
                    if (value is bool)
                        value = (bool)value ? 1 : 0;
                    parameter.Value = value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }

        private static DataTable GetDataTable(string connectionString, string sql, object param = null)
        {
            using (DbConnection connection = OpenConnection(connectionString))
            using (DbCommand command = CreateCommand(connection, sql, param))
            using (DbDataReader reader = command.ExecuteReader())
            {
                DataTable dt = new DataTable();
                dt.Load(reader);
                // pages write into the tables they get (computed columns come back read-only)
                foreach (DataColumn column in dt.Columns)
                    column.ReadOnly = false;
                return dt;
            }
        }

        /// <summary>Rows of a SELECT; an empty table when the query fails.</summary>
        private DataTable GetDataTable(string sql, object param = null)
        {
            try
            {
                return GetDataTable(ConnectionString, sql, param);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " " + sql, ex);
                return new DataTable();
            }
        }

        /// <summary>Rows affected, -1 when the statement fails.</summary>
        private int Execute(string sql, object param = null)
        {
            try
            {
                using (DbConnection connection = OpenConnection(ConnectionString))
                using (DbCommand command = CreateCommand(connection, sql, param))
                {
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " " + sql, ex);
                return -1;
            }
        }

        /// <summary>First column of the first row, null when there is none or the query fails.</summary>
        private object Scalar(string sql, object param = null)
        {
            try
            {
                using (DbConnection connection = OpenConnection(ConnectionString))
                using (DbCommand command = CreateCommand(connection, sql, param))
                {
                    object value = command.ExecuteScalar();
                    return value == DBNull.Value ? null : value;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " " + sql, ex);
                return null;
            }
        }

        /// <summary>An id as the database keeps it; an empty or bad id matches nothing.</summary>
        private static Guid G(string id)
        {
            Guid guid;
            return Guid.TryParse(id, out guid) ? guid : Guid.Empty;
        }

        private static object GOrNull(string id)
        {
            Guid guid;
            return Guid.TryParse(id, out guid) ? (object)guid : DBNull.Value;
        }

        /// <summary>
        /// Turns a list of ids ("a, b" or "'a', 'b'") into a quoted IN list of well-formed Guids,
        /// so nothing but ids reaches the SQL text. An empty list gives one id that matches nothing.
        /// </summary>
        private static string InList(string ids)
        {
            var list = (ids ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim().Trim('\'').Trim())
                .Select(x => { Guid g; return Guid.TryParse(x, out g) ? "'" + g + "'" : null; })
                .Where(x => x != null).Distinct().ToList();
            return list.Count == 0 ? "'" + Guid.Empty + "'" : string.Join(", ", list);
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString();
        }

        #endregion
    }
}
