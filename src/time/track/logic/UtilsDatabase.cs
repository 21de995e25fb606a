/*
 * Sets up and versions the program's SQL database through Dapper, over connections from
 * GenericRepository.OpenConnection. CheckDatabaseExists and CreateDatabase deal with the catalog
 * named by databaseName. RunScripts, GetDatabaseVersion, UpdateDatabaseVersion and GetCloudClients
 * act on whatever catalog their own connection string names. Each method opens and disposes its
 * own connection, keeps no state, and catches and logs its exceptions, so failures come back as
 * false, -1 or "" instead of being thrown.
 */
using System;
using System.Data.Common;
using System.IO;
using Dapper;
using DataLayer.Repositories;
using static time.track.utils.Shared;

namespace time.track.logic
{
    /// <summary>
    /// Creates, fills and versions the program's database, as FormDatabase does on the first run.
    /// The scripts are in the folder Scripts under the site's root (path); negative results are
    /// failures.
    /// </summary>
    public static class UtilsDatabase
    {
        /// <summary>The script file of each set: 0 tables, 1 data, 2 language data, 3 update, 4 countries, 5 data after an update.</summary>
        private static readonly string[] ScriptFiles = { "0_Tables.sql", "1_Data.sql", "2_Language_{0}.sql", "3_Update.sql", "4_Countries.sql", "5_UpdateData.sql" };

        public static bool TestSqlConnection(string connectionString)
        {
            try
            {
                // Opening and disposing at once is the whole test; a bad server, login or string
                // lands in the catch.
                using (GenericRepository.OpenConnection(connectionString))
                    return true;
            }
            catch (Exception ex)
            {
                Log.Error("TestSqlConnection", ex);
                return false;
            }
        }

        /// <summary>True when a connection to the database of that name opens.</summary>
        public static bool CheckDatabaseExists(string connectionString, string databaseName)
        {
            try
            {
                // WithDatabase points the connection at the named catalog, so a missing database
                // and an unreachable server both give false and are not told apart.
                using (GenericRepository.OpenConnection(WithDatabase(connectionString, databaseName)))
                    return true;
            }
            catch (Exception ex)
            {
                // Logged only at debug level, since false is an ordinary answer here.
                Log.Debug("CheckDatabaseExists: " + ex.Message);
                return false;
            }
        }

        public static int CreateDatabase(string connectionString, string databaseName)
        {
            try
            {
                // The given connection string is used as is, not narrowed to the new catalog, and
                // the name goes between brackets into the statement.
                using (var connection = GenericRepository.OpenConnection(connectionString))
                    connection.Execute("CREATE DATABASE [" + databaseName + "]");
                return 0;
            }
            catch (Exception ex)
            {
                Log.Error("CreateDatabase", ex);
                return -1;
            }
        }

        public static int RunScripts(string connectionString, int scriptSet, string path, string language, string databaseName)
        {
            try
            {
                // Only entry 2 has a {0} slot, so language fills it, for example "en" gives
                // 2_Language_en.sql; the other names ignore it. A scriptSet outside 0 to 5 throws
                // and ends as -1.
                string script = File.ReadAllText(Path.Combine(path, "Scripts", string.Format(ScriptFiles[scriptSet], language)));
                using (var connection = GenericRepository.OpenConnection(connectionString))
                    connection.Execute(script);
                return 0;
            }
            catch (Exception ex)
            {
                Log.Error("RunScripts " + scriptSet, ex);
                return -1;
            }
        }

        /// <summary>The version the database was last created or updated by, "" when it has none.</summary>
        public static string GetDatabaseVersion(string connectionString)
        {
            try
            {
                // Null from an empty table becomes "", and any error, such as a missing table,
                // also gives "", so "" means no usable version either way.
                using (var connection = GenericRepository.OpenConnection(connectionString))
                    return connection.ExecuteScalar<string>("SELECT TOP 1 version FROM DatabaseVersion") ?? "";
            }
            catch (Exception ex)
            {
                Log.Error("GetDatabaseVersion", ex);
                return "";
            }
        }

        public static int UpdateDatabaseVersion(string connectionString, string version)
        {
            try
            {
                using (var connection = GenericRepository.OpenConnection(connectionString))
                {
                    // On an empty table the update touches 0 rows and the insert adds the first;
                    // later calls only update, setting every existing row to the new version.
                    if (connection.Execute("UPDATE DatabaseVersion SET version = @version", new { version }) == 0)
                        connection.Execute("INSERT INTO DatabaseVersion (version) VALUES (@version)", new { version });
                }
                return 0;
            }
            catch (Exception ex)
            {
                Log.Error("UpdateDatabaseVersion", ex);
                return -1;
            }
        }

        /// <summary>The number of active TimeTrack accounts in the cloud database, -1 when it cannot be read.</summary>
        public static int GetCloudClients(string connectionString)
        {
            try
            {
                // Only accounts of type TIMETRACK_CLOUD with state above 0 count; -1 on failure
                // keeps an unreadable count apart from a real 0.
                using (var connection = GenericRepository.OpenConnection(connectionString))
                    return connection.ExecuteScalar<int>("SELECT COUNT(*) FROM Accounts WHERE AccountType_id = @AccountType AND state > 0", new { AccountType = "TIMETRACK_CLOUD" });
            }
            catch (Exception ex)
            {
                Log.Error("GetCloudClients", ex);
                return -1;
            }
        }

        private static string WithDatabase(string connectionString, string databaseName)
        {
            // Parsing the given string lets Initial Catalog be set or replaced while the other
            // keys stay, so a string for server s and catalog a, given name b, comes back naming
            // server s and catalog b.
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            builder["Initial Catalog"] = databaseName;
            return builder.ConnectionString;
        }
    }
}
