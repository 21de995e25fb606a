/*
 * Holds start-up and administration data access: a version check that runs update scripts, the
 * employee list a user may see, counters, daily statistics, the audit log and the application
 * version record. Most methods build parameterised SQL and pass it to Execute, GetDataTable or
 * Scalar. The count methods turn a null scalar into -1. The employee query gets its visibility
 * rule from UserEmployeesCondition, whose SQL expects the IdUsers and IdRolesAdmin parameters to
 * be supplied. The audit read caps its rows in memory through Take after the full query returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using time.track.logic;
using static time.track.utils.Shared;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// Brings the database up to this version at start: an older (or unnumbered) database runs
        /// the update scripts, then the new version is stored. The same check the setup page runs.
        /// </summary>
        public void CheckDatabaseVersion(string path, string language, string appVersion)
        {
            try
            {
                // The database version is compared with appVersion to decide whether the update
                // scripts must run.
                string databaseVersion = UtilsDatabase.GetDatabaseVersion(ConnectionString);
                // A stored value of the literal VERSION_NUMBER, or an empty one, forces the update
                // without any parsing.
                bool needToUpdate = databaseVersion == "VERSION_NUMBER" || databaseVersion == "";
                if (!needToUpdate)
                {
                    // Both versions must have at least three dot-separated numeric parts;
                    // otherwise Split or int.Parse throws, the catch logs it and no update runs.
                    string[] split1 = appVersion.Split('.');
                    string[] split2 = databaseVersion.Split('.');
                    // The parts are weighted so a plain number comparison works; for example,
                    // 2.5.13 gives 2*10000000 + 5*10000 + 13 = 20050013, and a database at 2.4.900
                    // gives 20040900, which is lower, so the update runs.
                    long appVersionDecimal = (int.Parse(split1[0]) * 10000000) + (int.Parse(split1[1]) * 10000) + int.Parse(split1[2]);
                    long databaseVersionDecimal = (int.Parse(split2[0]) * 10000000) + (int.Parse(split2[1]) * 10000) + int.Parse(split2[2]);
                    needToUpdate = appVersionDecimal > databaseVersionDecimal;
                }
                // An equal or newer database version leaves everything as it is.
                if (!needToUpdate)
                    return;

                // The database name is read from the connection string's Initial Catalog entry; if
                // that key is missing, the lookup throws and the catch below handles it.
                string dbName = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConnectionString }["Initial Catalog"].ToString();
                // Script set 3 runs first. Only a non-negative result lets set 5 run and the new
                // version be stored, so after a failure the old version remains and the next start
                // tries again.
                if (UtilsDatabase.RunScripts(ConnectionString, 3, path, language, dbName) >= 0)
                {
                    // This second run's result is not checked, so the version is stored whatever
                    // it returns.
                    UtilsDatabase.RunScripts(ConnectionString, 5, path, language, dbName);
                    UtilsDatabase.UpdateDatabaseVersion(ConnectionString, appVersion);
                }
                else
                    Log.Error("error updating database");
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so the caller can't tell whether the
                // database was updated.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>Runs a batch of statements built by the caller (Moviments flag updates).</summary>
        public void ExecuteQueries(string queries, bool p2 = false)
        {
            // p2 is not used; the whole batch goes to the database in a single Execute call.
            Execute(queries);
        }

        /// <summary>
        /// The employees the user may see: all for an administrator, else those of the user's
        /// departments, the user's own subordinates and the user's own employee.
        /// </summary>
        public AuxTables getAllAuxTables(string idUser)
        {
            AuxTables auxTables = new AuxTables();
            // Non-deleted employees, ordered by number. The left join keeps employees without a
            // department, with a null department name.
            auxTables.Employees = GetDataTable(@"SELECT e.*, d.name AS department
                FROM Employees e
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.deletedAt IS NULL AND " + UserEmployeesCondition("e") + @"
                ORDER BY e.number", new { IdUsers = G(idUser), IdRolesAdmin = Oids.idRolesAdmin });
            return auxTables;
        }

        /// <summary>
        /// Condition on an Employees alias: the employees the user @IdUsers may see (needs the
        /// parameters IdUsers and IdRolesAdmin).
        /// </summary>
        private static string UserEmployeesCondition(string alias)
        {
            // An employee is visible when any one of four branches holds: the user has the admin
            // role, the employee is in one of the user's departments, the employee is a
            // subordinate of the user's own employee, or the employee is the user's own employee.
            // The subquery aliases end in A or B so they can't clash with the outer alias.
            return "(EXISTS (SELECT 1 FROM UsersRoles urA WHERE urA.deletedAt IS NULL AND urA.idUsers = @IdUsers AND urA.idRoles = @IdRolesAdmin)" +
                " OR " + alias + ".idDepartment IN (SELECT udA.idDepartment FROM UsersDepartment udA WHERE udA.deletedAt IS NULL AND udA.idUsers = @IdUsers)" +
                " OR " + alias + ".idEmployees IN (SELECT esA.idEmployees FROM EmployeeSuperior esA INNER JOIN Users uA ON uA.idEmployees = esA.idEmployeesSuperior WHERE esA.deletedAt IS NULL AND uA.idUsers = @IdUsers)" +
                " OR " + alias + ".idEmployees IN (SELECT uB.idEmployees FROM Users uB WHERE uB.idUsers = @IdUsers))";
        }

        public int getEmployeesCount()
        {
            // Counts enabled, non-deleted employees whose typeOfApproval is 0, 3 or 4, leaving out
            // the one id in Oids.idEmployee.
            object count = Scalar("SELECT COUNT(*) FROM Employees WHERE deletedAt IS NULL AND enable = 1 AND idEmployees <> @ExcludedId AND typeOfApproval IN (0,3,4)",
                new { ExcludedId = Oids.idEmployee });
            // A null scalar is reported as -1, so callers can tell it apart from a real count of
            // zero.
            return count == null ? -1 : Convert.ToInt32(count);
        }

        public int getMovimentsCount()
        {
            object count = Scalar("SELECT COUNT(*) FROM Moviments WHERE deletedAt IS NULL");
            return count == null ? -1 : Convert.ToInt32(count);
        }

        public int GetNumberOfUsersCloud()
        {
            // A new DataLayerDtos is built on each call with both the local and the cloud
            // connection strings.
            return new DataLayerDtos(ConnectionString, CloudConnectionString).GetNumberOfUsersCloud();
        }

        public void addStatistic(DateTime now, string strIN, string strLATE, string strLATEOUT, string strONBREAK, string strFAULTS, string strVACANCIES, string strABCENSES, string strEXTRAHOURS, string strConnectedDevices, string strOthers)
        {
            // The counters are stored as the given strings, and date keeps only the day part,
            // which matches the day-range read in GetStatisticsFromDate.
            Execute(@"INSERT INTO Statistics (idStatistics, date, employeesIn, employeesLate, employeesLateOut, employeesOnBreak, employeesFault, employeesVacation, employeesAbsences, employeesExtraHours, connectedDevices, employeesOthers, createdAt)
                VALUES (@Id, @Date, @In, @Late, @LateOut, @OnBreak, @Fault, @Vacation, @Absences, @ExtraHours, @Devices, @Others, @Now)",
                new { Id = Guid.NewGuid(), Date = now.Date, In = strIN, Late = strLATE, LateOut = strLATEOUT, OnBreak = strONBREAK, Fault = strFAULTS, Vacation = strVACANCIES, Absences = strABCENSES, ExtraHours = strEXTRAHOURS, Devices = strConnectedDevices, Others = strOthers, Now = DateTime.Now });
        }

        public void changeStatistics(string statisticsID, DateTime now, string strIN, string strLATE, string strLATEOUT, string strONBREAK, string strFAULTS, string strVACANCIES, string strABCENSES, string strEXTRAHOURS, string strConnectedDevices, string strOthers)
        {
            // Rewrites every counter of the row with this id; the date is again truncated to the
            // day.
            Execute(@"UPDATE Statistics SET date = @Date, employeesIn = @In, employeesLate = @Late, employeesLateOut = @LateOut, employeesOnBreak = @OnBreak, employeesFault = @Fault,
                employeesVacation = @Vacation, employeesAbsences = @Absences, employeesExtraHours = @ExtraHours, connectedDevices = @Devices, employeesOthers = @Others, updatedAt = @Now
                WHERE idStatistics = @Id",
                new { Id = G(statisticsID), Date = now.Date, In = strIN, Late = strLATE, LateOut = strLATEOUT, OnBreak = strONBREAK, Fault = strFAULTS, Vacation = strVACANCIES, Absences = strABCENSES, ExtraHours = strEXTRAHOURS, Devices = strConnectedDevices, Others = strOthers, Now = DateTime.Now });
        }

        /// <summary>The statistics row of the day of the date.</summary>
        public DataTable GetStatisticsFromDate(DateTime now)
        {
            // The half-open range from midnight to the next midnight matches any time on that day.
            // More than one row can come back, newest first.
            return GetDataTable("SELECT * FROM Statistics WHERE deletedAt IS NULL AND date >= @Start AND date < @End ORDER BY date DESC",
                new { Start = now.Date, End = now.Date.AddDays(1) });
        }

        /// <summary>
        /// Audit entries of the interval, newest first, with the employee's and the user's names.
        /// idEmployees is a quoted id list ("" = all); maxRows -1 = all.
        /// </summary>
        public DataTable GetSystemAuditByDate(DateTime startDate, DateTime endDate, string idEmployees, int maxRows)
        {
            // Left joins keep audit entries that have no user or employee, with nulls in those
            // columns.
            string sql = @"SELECT sa.*, e.name, e.idEmployees, u.name AS nameUser, u.username
                FROM SystemAudit sa
                LEFT JOIN Users u ON u.idUsers = sa.idUsers
                LEFT JOIN Employees e ON e.idEmployees = u.idEmployees
                WHERE sa.deletedAt IS NULL AND sa.date BETWEEN @Start AND @End";
            // With an id list, the filter is on the user's employee, so entries with no user drop
            // out.
            if (!string.IsNullOrEmpty(idEmployees))
                sql += " AND u.idEmployees IN (" + InList(idEmployees) + ")";
            sql += " ORDER BY sa.date DESC";
            // The cap is applied after all rows are loaded.
            return Take(GetDataTable(sql, new { Start = startDate, End = endDate }), maxRows);
        }

        /// <summary>The first maxRows rows of a table; -1 keeps them all.</summary>
        private static DataTable Take(DataTable dt, int maxRows)
        {
            // With maxRows -1, or with no more rows than the cap, the same table instance is
            // returned.
            if (maxRows < 0 || dt.Rows.Count <= maxRows)
                return dt;
            // Clone copies only the schema; for example, 120 rows with maxRows 50 yields a new
            // table holding rows 0 to 49, and maxRows 0 yields an empty table with the same
            // columns.
            DataTable result = dt.Clone();
            for (int i = 0; i < maxRows; i++)
                result.ImportRow(dt.Rows[i]);
            return result;
        }

        public int GetTotalOfSMSSended()
        {
            object count = Scalar("SELECT COUNT(*) FROM AlertsSMS WHERE deletedAt IS NULL AND sended = 1");
            // Counts only the messages flagged as sent; a null scalar again becomes -1.
            return count == null ? -1 : Convert.ToInt32(count);
        }

        public void insertSystemAudit(string idUsers, string idSystemAuditType, DateTime date, string descriptionPT, string descriptionEN, string descriptionFR, string descriptionES, string app)
        {
            Execute(@"INSERT INTO SystemAudit (idSystemAudit, idUsers, idSystemAuditType, app, date, descriptionPT, descriptionEN, descriptionFR, descriptionES, createdAt)
                VALUES (@Id, @IdUsers, @IdType, @App, @Date, @PT, @EN, @FR, @ES, @Now)",
                new { Id = Guid.NewGuid(), IdUsers = G(idUsers), IdType = G(idSystemAuditType), App = app, Date = date, PT = descriptionPT, EN = descriptionEN, FR = descriptionFR, ES = descriptionES, Now = DateTime.Now });
        }

        /// <summary>Records the version, hardware id and URL this application runs with.</summary>
        public void UpdateAppsVersion(string app, string version, string hardwareId, string url)
        {
            // The application's non-deleted row is updated first, matched by the app name.
            int updated = Execute("UPDATE AppsVersion SET version = @Version, hardwareId = @HardwareId, url = @Url, updatedAt = @Now WHERE app = @App AND deletedAt IS NULL",
                new { App = app, Version = version, HardwareId = hardwareId, Url = url, Now = DateTime.Now });
            // A new row is inserted only when the update matched exactly zero rows; any other
            // result leaves the table as the update left it.
            if (updated == 0)
                Execute("INSERT INTO AppsVersion (idAppsVersion, app, version, hardwareId, url, createdAt) VALUES (@Id, @App, @Version, @HardwareId, @Url, @Now)",
                    new { Id = Guid.NewGuid(), App = app, Version = version, HardwareId = hardwareId, Url = url, Now = DateTime.Now });
        }
    }
}

namespace DataLayer
{
    /// <summary>The lookup tables read at start (Parameters.AllAuxTab).</summary>
    public class AuxTables
    {
        public DataTable Employees { get; set; }
    }
}
