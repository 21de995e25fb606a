/*
 * Reads and writes the movement (clock) records and the related device, zone, telework,
 * temperature, tracking-request and proof-of-life rows, all in one partial class. Most movement
 * reads start from the shared MovementSelect text, add their own filters as SQL text, and run
 * through GetDataTable with an anonymous parameter object. Writes go through Execute and stamp
 * createdAt or updatedAt with DateTime.Now. The profile and telework variants of the base select
 * are built by replacing its "FROM Moviments m" text, so that exact text must stay in
 * MovementSelect. A few readers reshape the fetched DataTable in memory: they add formatted
 * columns, cut rows with Take, or group rows into counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;
using static time.track.utils.Shared;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// A movement with its employee (idEmployees, number, name, rhEmployeeNumber), department
        /// (depName), type (mtName), device (deviceName, deviceNumber, isTimeDevice) and task
        /// (taskName, code, idParent).
        /// </summary>
        private const string MovementSelect = @"SELECT m.*, m.idEmployee AS idEmployees, m.movimentType AS idMovimentType,
                    e.number, e.name, e.rhEmployeeNumber, e.companyNumber, dep.name AS depName,
                    mt.name AS mtName, dev.name AS deviceName, dev.number AS deviceNumber, dev.isTimeDevice,
                    tm.name AS taskName, tm.code, tm.idParent
                FROM Moviments m
                INNER JOIN Employees e ON e.idEmployees = m.idEmployee
                LEFT JOIN Department dep ON dep.idDepartment = e.idDepartment
                LEFT JOIN MovimentsType mt ON mt.idMovimentsType = m.movimentType
                LEFT JOIN Devices dev ON dev.idDevices = m.device
                LEFT JOIN TaskManagement tm ON tm.code = m.workCode AND tm.deletedAt IS NULL
                WHERE m.deletedAt IS NULL ";

        /// <summary>
        /// Adds a movement; returns its new id, "-1" on failure. addTime marks it as a time
        /// movement, addAccess as an access movement.
        /// </summary>
        public string addMoviment(DateTime date, string idEmployees, string idMovimentType, string idDevice, string photo, string idUsers, string justification, string workCode, string latitude, string longitude, bool approved, bool addTime, bool addAccess = false, bool approvedBySuperior = true, int insertType = 0, bool manualyClassified = false, string idZones = "")
        {
            // The id is made here, not by the database, so it can be returned without reading the
            // row back; the insert also fixes ignored at 0 and createdAt at now.
            Guid id = Guid.NewGuid();
            // Out targets for the two TryParse calls below; each is read only when its parse
            // succeeds.
            double lat, lon;
            // Coordinates are parsed with the invariant culture and Float style, so "38.72" is
            // stored as a number while "38,72", an empty string or null fails and stores DBNull.
            // Null photo, justification and workCode become empty strings. The employee id goes
            // through G, and the optional type, device, user and zone ids go through GOrNull.
            int result = Execute(@"INSERT INTO Moviments (idMoviments, date, idEmployee, movimentType, device, photo, idUser, justification, workCode, latitude, longitude,
                    approved, approvedBySuperior, isTimeMoviment, isAccessMoviment, insertType, manualyClassified, idZones, ignored, createdAt)
                VALUES (@Id, @Date, @IdEmployee, @Type, @Device, @Photo, @IdUser, @Justification, @WorkCode, @Latitude, @Longitude,
                    @Approved, @ApprovedBySuperior, @IsTime, @IsAccess, @InsertType, @Manual, @IdZones, 0, @Now)",
                new
                {
                    Id = id, Date = date, IdEmployee = G(idEmployees), Type = GOrNull(idMovimentType), Device = GOrNull(idDevice), Photo = photo ?? "",
                    IdUser = GOrNull(idUsers), Justification = justification ?? "", WorkCode = workCode ?? "",
                    Latitude = double.TryParse(latitude, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lat) ? (object)lat : DBNull.Value,
                    Longitude = double.TryParse(longitude, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lon) ? (object)lon : DBNull.Value,
                    Approved = approved, ApprovedBySuperior = approvedBySuperior, IsTime = addTime, IsAccess = addAccess, InsertType = insertType,
                    Manual = manualyClassified, IdZones = GOrNull(idZones), Now = DateTime.Now
                });
            // Any affected row counts as success; otherwise the caller gets "-1" instead of the
            // id.
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>The employee's movements of the interval, oldest first (not ignored).</summary>
        public DataTable GetLastEmployeeMovimentsFrominterval(string idEmployees, DateTime startDate, DateTime endDate, bool onlyApproved)
        {
            // BETWEEN includes both ends, so an end value at midnight leaves out the rest of that
            // day. When onlyApproved is set, both the administrator flag and the superior flag
            // must be 1.
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(idEmployees) + ") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End" +
                (onlyApproved ? " AND m.approved = 1 AND m.approvedBySuperior = 1" : "") + " ORDER BY m.date", new { Start = startDate, End = endDate });
        }

        /// <summary>Every movement of the employee in the interval, ignored ones too; date marks the day shown.</summary>
        public DataTable GetLastEmployeeMovimentsFromintervalAll(string idEmployee, DateTime startDate, DateTime endDate, bool onlyApproved, DateTime date)
        {
            // Unlike the method above, this one keeps ignored rows, and onlyApproved checks only
            // m.approved, not approvedBySuperior.
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(idEmployee) + ") AND m.date BETWEEN @Start AND @End" +
                (onlyApproved ? " AND m.approved = 1" : "") + " ORDER BY m.date", new { Start = startDate, End = endDate });
        }

        /// <summary>Time movements of the employees in the interval without a task code, oldest first.</summary>
        public DataTable GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployees, DateTime startDate, DateTime endDate, bool onlyApproved = false)
        {
            // A NULL isTimeMoviment counts as a time movement. A workCode of "0" counts as no
            // code, the same as NULL or empty.
            return GetDataTable(MovementSelect + @"AND m.idEmployee IN (" + InList(idEmployees) + @") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End
                AND (m.isTimeMoviment = 1 OR m.isTimeMoviment IS NULL) AND (m.workCode IS NULL OR m.workCode = '' OR m.workCode = '0')" +
                (onlyApproved ? " AND m.approved = 1 AND m.approvedBySuperior = 1" : "") + " ORDER BY m.date", new { Start = startDate, End = endDate });
        }

        /// <summary>As GetLastEmployeeMovimentsWithoutWorkCodeFrominterval, ignored movements included.</summary>
        public DataTable GetAllEmployeeMovimentsWithoutWorkCodeFrominterval(string idEmployees, DateTime startDate, DateTime endDate, bool onlyApproved)
        {
            // Besides keeping ignored rows, this one has no isTimeMoviment condition, so
            // access-only movements without a code are returned too; onlyApproved checks only
            // m.approved.
            return GetDataTable(MovementSelect + @"AND m.idEmployee IN (" + InList(idEmployees) + @") AND m.date BETWEEN @Start AND @End
                AND (m.workCode IS NULL OR m.workCode = '' OR m.workCode = '0')" +
                (onlyApproved ? " AND m.approved = 1" : "") + " ORDER BY m.date", new { Start = startDate, End = endDate });
        }

        /// <summary>The employees' task movements (with a task code) of the interval.</summary>
        public DataTable GetLastEmployeeMovimentsWorkCodeFrominterval(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // This is the complement of the no-code test above. Rows are sorted by employee first,
            // so each employee's movements come out together in date order.
            return GetDataTable(MovementSelect + @"AND m.idEmployee IN (" + InList(idEmployees) + @") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End
                AND m.workCode IS NOT NULL AND m.workCode <> '' AND m.workCode <> '0' ORDER BY m.idEmployee, m.date", new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// Keeps ignored rows and sorts by date only, so several employees' rows come out
        /// interleaved.
        /// </summary>
        public DataTable GetEmployeeAllMovimentsFrominterval(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(idEmployee) + ") AND m.date BETWEEN @Start AND @End ORDER BY m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// Leaves out ignored rows and sorts by employee number, then date.
        /// </summary>
        public DataTable GetEmployeeAllMovimentsByListIdEmployeesAndInterval(string idEmployees, DateTime startDate, DateTime endDate)
        {
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(idEmployees) + ") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End ORDER BY e.number, m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// Same result as GetEmployeeAllMovimentsByListIdEmployeesAndInterval with the same list.
        /// </summary>
        public DataTable GetAllEmployeesMovements(string idsEmployees, DateTime startDate, DateTime endDate)
        {
            return GetEmployeeAllMovimentsByListIdEmployeesAndInterval(idsEmployees, startDate, endDate);
        }

        public DataTable GetMovimentsFromIntervalByEmp(List<string> idsEmployees, DateTime startDate, DateTime endDate)
        {
            // The list is joined with commas into the single-string form that the list methods
            // pass to InList.
            return GetEmployeeAllMovimentsByListIdEmployeesAndInterval(string.Join(",", idsEmployees), startDate, endDate);
        }

        /// <summary>Movements of the list for the exports: hour, dateHour and extractionDate ready to write.</summary>
        public DataTable GetEmployeesMovimentsFromInterval(string listEmployees, DateTime startDate, DateTime endDate)
        {
            // Same filter and order as GetEmployeeAllMovimentsByListIdEmployeesAndInterval; the
            // text columns are added after the fill.
            DataTable dt = GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(listEmployees) + ") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End ORDER BY e.number, m.date",
                new { Start = startDate, End = endDate });
            // The three new columns start empty on every row and are filled in by the loop below.
            dt.Columns.Add("hour", typeof(string));
            dt.Columns.Add("dateHour", typeof(string));
            dt.Columns.Add("extractionDate", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                DateTime date = Convert.ToDateTime(row["date"]);
                // A movement at 14:05:09 gets hour "14:05" and a dateHour ending in "14:05:09".
                row["hour"] = date.ToString("HH:mm");
                row["dateHour"] = date.ToString("yyyy-MM-dd HH:mm:ss");
                // DateTime.Now is read again for each row, so rows of one call can differ if the
                // loop crosses a second.
                row["extractionDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return dt;
        }

        /// <summary>Access movements of the employee in the interval.</summary>
        public DataTable GetAccessMovimentsFrominterval(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Only rows with isAccessMoviment = 1 qualify; a NULL flag is left out, unlike the
            // NULL-tolerant time-movement tests.
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(idEmployee) + ") AND m.ignored = 0 AND m.isAccessMoviment = 1 AND m.date BETWEEN @Start AND @End ORDER BY m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Movements marked as driving of the employees in the interval.</summary>
        public DataTable GetDriveMovements(string selectedEmployees, DateTime startDate, DateTime endDate)
        {
            // Filters on driveMovement, a column that addMoviment does not set.
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(selectedEmployees) + ") AND m.ignored = 0 AND m.driveMovement = 1 AND m.date BETWEEN @Start AND @End ORDER BY e.number, m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>The employee's last movements, newest first.</summary>
        public DataTable GetLastEmployeeMoviments(string idEmployees, int nrMovs)
        {
            // The SQL has no row limit; the newest-first table is fetched whole, and Take then
            // applies nrMovs to it.
            return Take(GetDataTable(ProfileMovementSelect + "AND m.idEmployee IN (" + InList(idEmployees) + ") AND m.ignored = 0 ORDER BY m.date DESC"), nrMovs);
        }

        /// <summary>The employee's last telework movements (those with pictures), newest first.</summary>
        public DataTable GetLastEmployeeMovimentsTelework(string idEmployees, int nrMovs)
        {
            // Only movements with at least one non-deleted telework picture qualify;
            // TeleworkMovementSelect also returns that count as totalImages.
            return Take(GetDataTable(TeleworkMovementSelect + @"AND m.idEmployee IN (" + InList(idEmployees) + @") AND m.ignored = 0
                AND EXISTS (SELECT 1 FROM TeleworkPictures tp WHERE tp.idMoviments = m.idMoviments AND tp.deletedAt IS NULL) ORDER BY m.date DESC"), nrMovs);
        }

        /// <summary>The last movements of the interval of the employees the user sees, newest first.</summary>
        public DataTable GetLastMoviments(int nrMovs, string idUsers, DateTime startDate, DateTime endDate, string idEmployees)
        {
            // UserEmployeesCondition gets the employee alias "e"; the parameter object below
            // passes IdUsers and IdRolesAdmin for it.
            string sql = ProfileMovementSelect + "AND m.ignored = 0 AND m.date BETWEEN @Start AND @End AND " + UserEmployeesCondition("e");
            // An empty idEmployees adds no list filter, so every employee that the user condition
            // allows remains.
            if (!string.IsNullOrEmpty(idEmployees))
                sql += " AND m.idEmployee IN (" + InList(idEmployees) + ")";
            // The user id goes through G, and the admin role id comes from Oids.
            return Take(GetDataTable(sql + " ORDER BY m.date DESC", new { Start = startDate, End = endDate, IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin }), nrMovs);
        }

        /// <summary>MovementSelect with the employee's profile, which the home dashboard shows.</summary>
        private static readonly string ProfileMovementSelect = MovementSelect.Replace("FROM Moviments m", @", (SELECT p.name FROM Profile p WHERE p.idProfile = e.idProfile) AS profile
                FROM Moviments m");

        /// <summary>MovementSelect with what the telework dashboard shows besides: the employee's profile and the movement's pictures count.</summary>
        private static readonly string TeleworkMovementSelect = MovementSelect.Replace("FROM Moviments m", @", (SELECT p.name FROM Profile p WHERE p.idProfile = e.idProfile) AS profile,
                    (SELECT COUNT(*) FROM TeleworkPictures tp WHERE tp.idMoviments = m.idMoviments AND tp.deletedAt IS NULL) AS totalImages
                FROM Moviments m");

        /// <summary>
        /// Same as GetLastMoviments, but uses the telework select and the picture EXISTS test, and
        /// takes no employee list.
        /// </summary>
        public DataTable GetLastMovimentsTelework(int nrMovs, string idUsers, DateTime startDate, DateTime endDate)
        {
            return Take(GetDataTable(TeleworkMovementSelect + @"AND m.ignored = 0 AND m.date BETWEEN @Start AND @End AND " + UserEmployeesCondition("e") + @"
                AND EXISTS (SELECT 1 FROM TeleworkPictures tp WHERE tp.idMoviments = m.idMoviments AND tp.deletedAt IS NULL) ORDER BY m.date DESC",
                new { Start = startDate, End = endDate, IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin }), nrMovs);
        }

        /// <summary>Telework movements of the employees (list) in the interval.</summary>
        public DataTable GetMovimentsTeleworkIdEmployees(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Sorted newest first with no Take, so the whole interval is returned.
            return GetDataTable(MovementSelect + @"AND m.idEmployee IN (" + InList(idEmployees) + @") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End
                AND EXISTS (SELECT 1 FROM TeleworkPictures tp WHERE tp.idMoviments = m.idMoviments AND tp.deletedAt IS NULL) ORDER BY m.date DESC",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Employees whose last telework movement of today is an entry.</summary>
        public int GetTelewrokUsersOnline()
        {
            // The window runs from today at 00:00 to today at 23:59:59. Rows are sorted newest
            // first, so inside each employee group the first row is that employee's latest
            // telework movement of the day.
            DataTable dt = GetDataTable(@"SELECT m.idEmployee, m.movimentType, m.date FROM Moviments m
                WHERE m.deletedAt IS NULL AND m.ignored = 0 AND m.date BETWEEN @Start AND @End
                  AND EXISTS (SELECT 1 FROM TeleworkPictures tp WHERE tp.idMoviments = m.idMoviments AND tp.deletedAt IS NULL)
                ORDER BY m.date DESC", new { Start = DateTime.Today, End = DateTime.Today.AddDays(1).AddSeconds(-1) });
            // The four entry type ids are turned into strings so they can be compared with the
            // ToString of the row's movimentType value.
            var entries = new[] { Oids.idMovimentsTypeEntryWork, Oids.idMovimentsTypeEntryAfterBreak, Oids.idMovimentsTypeEntryAfterExteriorWork, Oids.idMovimentsTypeEntryExtraHours }
                .Select(x => x.ToString()).ToList();
            // GroupBy keeps the source order inside each group. For example, an employee with an
            // entry at 09:00 and an exit at 13:00 has the exit first and is not counted.
            return dt.Rows.Cast<DataRow>().GroupBy(r => r["idEmployee"].ToString())
                .Count(g => entries.Contains(g.First()["movimentType"].ToString()));
        }

        /// <summary>The last `count` movements of the employee at or before the date, newest first.</summary>
        public DataTable GetLastMovimentFromDateTime(int count, string idEmployees, DateTime date)
        {
            // A single employee matched by equality through G, unlike the IN-list readers; a
            // movement exactly at date is included.
            return Take(GetDataTable(MovementSelect + "AND m.idEmployee = @IdEmployee AND m.ignored = 0 AND m.date <= @Date ORDER BY m.date DESC",
                new { IdEmployee = G(idEmployees), Date = date }), count);
        }

        /// <summary>As GetLastMovimentFromDateTime, only exterior-work movements (with a task code).</summary>
        public DataTable GetLastMovimentFromDateTimeExteriorWork(int count, string idEmployees, DateTime date)
        {
            // Same test for "has a task code" as GetLastEmployeeMovimentsWorkCodeFrominterval: not
            // NULL, not empty and not "0".
            return Take(GetDataTable(MovementSelect + "AND m.idEmployee = @IdEmployee AND m.ignored = 0 AND m.date <= @Date AND m.workCode IS NOT NULL AND m.workCode <> '' AND m.workCode <> '0' ORDER BY m.date DESC",
                new { IdEmployee = G(idEmployees), Date = date }), count);
        }

        /// <summary>The first `count` movements of the employee after the date.</summary>
        public DataTable GetNextMovimentFromDateTime(int count, string idEmployee, DateTime date)
        {
            // The comparison is strict and the sort is ascending, so a movement exactly at date is
            // skipped and the nearest later one comes first.
            return Take(GetDataTable(MovementSelect + "AND m.idEmployee = @IdEmployee AND m.ignored = 0 AND m.date > @Date ORDER BY m.date",
                new { IdEmployee = G(idEmployee), Date = date }), count);
        }

        /// <summary>The last `count` time movements of the employee in the interval, newest first.</summary>
        public DataTable GetLastTimeMovementFromInterval(int count, string idEmployees, DateTime startDate, DateTime endDate)
        {
            // A single employee; time movements include NULL isTimeMoviment, and rows are sorted
            // newest first before count is applied.
            return Take(GetDataTable(MovementSelect + "AND m.idEmployee = @IdEmployee AND m.ignored = 0 AND (m.isTimeMoviment = 1 OR m.isTimeMoviment IS NULL) AND m.date BETWEEN @Start AND @End ORDER BY m.date DESC",
                new { IdEmployee = G(idEmployees), Start = startDate, End = endDate }), count);
        }

        /// <summary>The employee's movement at exactly that date (not ignored).</summary>
        public DataTable GetMoviment(string idEmployee, DateTime date)
        {
            // The date must be equal, so a value that differs by even a fraction of a second finds
            // nothing.
            return GetDataTable(MovementSelect + "AND m.idEmployee = @IdEmployee AND m.ignored = 0 AND m.date = @Date", new { IdEmployee = G(idEmployee), Date = date });
        }

        /// <summary>The employee's movement at exactly that date, ignored or not.</summary>
        public DataTable GetMovimentInDB(string idEmployee, DateTime date)
        {
            // The same exact-date match as GetMoviment, with ignored rows kept.
            return GetDataTable(MovementSelect + "AND m.idEmployee = @IdEmployee AND m.date = @Date", new { IdEmployee = G(idEmployee), Date = date });
        }

        /// <summary>Movements of the interval to approve by a superior; ids is the quoted list of employees.</summary>
        public DataTable GetLastEmployeeMovimentsFromintervalToApprove(string idEmployee, DateTime startDate, DateTime endDate, string ids)
        {
            // A non-empty ids replaces idEmployee entirely; idEmployee is used only when ids is
            // null or empty.
            string list = string.IsNullOrEmpty(ids) ? idEmployee : ids;
            // Only approvedBySuperior = 0 is tested, so rows still awaiting the administrator flag
            // but already approved by the superior are left out.
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(list) + ") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End AND m.approvedBySuperior = 0 ORDER BY e.number, m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Movements of the interval that are not approved yet, for the administrator.</summary>
        public DataTable GetLastEmployeeMovimentsFromintervalToApproveAdmin(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // A row is listed if either approval flag is still 0.
            return GetDataTable(MovementSelect + "AND m.idEmployee IN (" + InList(idEmployees) + ") AND m.ignored = 0 AND m.date BETWEEN @Start AND @End AND (m.approved = 0 OR m.approvedBySuperior = 0) ORDER BY e.number, m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Movements read from the devices (list) in the interval.</summary>
        public DataTable GetMovimentsFromDeviceReport(string devices, bool onlyNotIgnored, DateTime startDate, DateTime endDate)
        {
            // The filter is on the device column, not on employees; rows are grouped by device
            // name, then date.
            return GetDataTable(MovementSelect + "AND m.device IN (" + InList(devices) + ") AND m.date BETWEEN @Start AND @End" + (onlyNotIgnored ? " AND m.ignored = 0" : "") + " ORDER BY dev.name, m.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Sets or clears the ignored mark of a movement; -1 on failure.</summary>
        public int setMovimentIgnored(string idMoviments, bool ignored)
        {
            // The updatedAt stamp is written whether the flag changes or not.
            return Execute("UPDATE Moviments SET ignored = @Ignored, updatedAt = @Now WHERE idMoviments = @Id", new { Ignored = ignored, Now = DateTime.Now, Id = G(idMoviments) });
        }

        public void updateManualyClassified(string idMovement)
        {
            // Only ever sets the flag to 1; nothing here clears it, and the Execute result is
            // discarded.
            Execute("UPDATE Moviments SET manualyClassified = 1, updatedAt = @Now WHERE idMoviments = @Id", new { Now = DateTime.Now, Id = G(idMovement) });
        }

        /// <summary>The superior's approval of a movement; -1 on failure.</summary>
        public int updateMovimentApproved(string idMovement, bool approved)
        {
            // Changes only the superior flag; m.approved stays as it was.
            return Execute("UPDATE Moviments SET approvedBySuperior = @Approved, updatedAt = @Now WHERE idMoviments = @Id", new { Approved = approved, Now = DateTime.Now, Id = G(idMovement) });
        }

        /// <summary>The administrator's approval of a movement; -1 on failure.</summary>
        public int updateMovimentApprovedAdmin(string idMoviments, bool approved)
        {
            // Both flags get the same value, so an administrator approval also counts as superior
            // approval, and a rejection clears both.
            return Execute("UPDATE Moviments SET approved = @Approved, approvedBySuperior = @Approved, updatedAt = @Now WHERE idMoviments = @Id", new { Approved = approved, Now = DateTime.Now, Id = G(idMoviments) });
        }

        public void updateMovimentInsertType(string idMovement, int insertType, bool isTimeMoviment, bool isAccessMoviment, string movementType)
        {
            // The movement type goes through G here, not through GOrNull as in addMoviment.
            Execute("UPDATE Moviments SET insertType = @InsertType, isTimeMoviment = @IsTime, isAccessMoviment = @IsAccess, movimentType = @Type, updatedAt = @Now WHERE idMoviments = @Id",
                new { InsertType = insertType, IsTime = isTimeMoviment, IsAccess = isAccessMoviment, Type = G(movementType), Now = DateTime.Now, Id = G(idMovement) });
        }

        public void updateMovimentType(string idMovement, string movementType)
        {
            // Only the type changes; the time and access flags stay as they were.
            Execute("UPDATE Moviments SET movimentType = @Type, updatedAt = @Now WHERE idMoviments = @Id", new { Type = G(movementType), Now = DateTime.Now, Id = G(idMovement) });
        }

        public int updateMovimentWorkCode(string idMovement, string workCode)
        {
            // The code is stored as given, so an empty string or "0" makes the movement count as
            // without a code in the readers above.
            return Execute("UPDATE Moviments SET workCode = @WorkCode, updatedAt = @Now WHERE idMoviments = @Id", new { WorkCode = workCode, Now = DateTime.Now, Id = G(idMovement) });
        }

        public void AddMovimentsLogs(string idEmployees, DateTime date, int inOutMode, int eventType, int workCode, int verifyMethod, string idDevice)
        {
            // Here workCode is an int, while Moviments stores it as text; the log row gets its own
            // new id.
            Execute(@"INSERT INTO MovimentsLogs (idMovimentsLogs, idEmployees, date, inOutMode, eventType, workCode, verifyMethod, idDevices, createdAt)
                VALUES (@Id, @IdEmployees, @Date, @InOut, @EventType, @WorkCode, @Verify, @IdDevices, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmployees), Date = date, InOut = inOutMode, EventType = eventType, WorkCode = workCode, Verify = verifyMethod, IdDevices = G(idDevice), Now = DateTime.Now });
        }

        #region Devices, commands, zones

        public DataTable getDevicesById(string idDevice)
        {
            // There is no deletedAt filter, so a soft-deleted device is still found by id.
            return GetDataTable("SELECT * FROM Devices WHERE idDevices = @Id", new { Id = G(idDevice) });
        }

        public DataTable GetDeviceByIp(string ip)
        {
            // Soft-deleted devices are left out; the IP text must match exactly.
            return GetDataTable("SELECT * FROM Devices WHERE deletedAt IS NULL AND ipAddress = @Ip", new { Ip = ip });
        }

        /// <summary>The devices the user may use (all for an administrator or a user with none of its own).</summary>
        public DataTable getDevicesByUser(string idUsers)
        {
            // lastCommunication (the home dashboard's devices): the device's last concluded command.
            return GetDataTable(@"SELECT d.*, (SELECT MAX(cd.conclusionDate) FROM CommandsDevices cd WHERE cd.deletedAt IS NULL AND cd.idDevices = d.idDevices) AS lastCommunication
                FROM Devices d
                WHERE d.deletedAt IS NULL
                  AND (EXISTS (SELECT 1 FROM UsersRoles ur WHERE ur.deletedAt IS NULL AND ur.idUsers = @IdUsers AND ur.idRoles = @IdRolesAdmin)
                       OR NOT EXISTS (SELECT 1 FROM UsersDevices ud WHERE ud.deletedAt IS NULL AND ud.idUsers = @IdUsers)
                       OR d.idDevices IN (SELECT ud.idDevices FROM UsersDevices ud WHERE ud.deletedAt IS NULL AND ud.idUsers = @IdUsers))
                ORDER BY d.name", new { IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
        }

        /// <summary>The employee whose device number (enroll number) is that one.</summary>
        public DataTable GetEmployeeFromDeviceNumber(int enrollNumber, bool onlyEnabled)
        {
            // An employee matches on deviceNumber compared as text or on number compared as an
            // int, so two different employees can both be returned for one enroll number.
            return GetDataTable("SELECT e.* FROM Employees e WHERE e.deletedAt IS NULL AND (e.deviceNumber = @Text OR e.number = @Number)" + (onlyEnabled ? " AND e.enable = 1" : ""),
                new { Text = enrollNumber.ToString(), Number = enrollNumber });
        }

        /// <summary>
        /// Commands sent to the devices in the interval, with the device's name. showAll also lists
        /// the finished ones; devices is a quoted id list ("" = all); filter is text the description holds,
        /// filterEnd text it ends with; order ASC/DESC by request date.
        /// </summary>
        public DataTable GetCommands(int type, DateTime startDate, DateTime endDate, string filter = "", string filterEnd = "", bool showAll = false, string devices = "", string order = "")
        {
            // The interval test falls back to createdAt when requestDate is NULL, while the ORDER
            // BY below uses requestDate alone.
            string sql = @"SELECT cd.*, d.name AS device
                FROM CommandsDevices cd LEFT JOIN Devices d ON d.idDevices = cd.idDevices
                WHERE cd.deletedAt IS NULL AND COALESCE(cd.requestDate, cd.createdAt) BETWEEN @Start AND @End";
            // The comms page passes a status (5 all, 4 concluded, 7 not concluded); other callers a command type.
            bool status = type == 4 || type == 5 || type == 7;
            // For a status value the type column is not filtered at all.
            if (!status)
                sql += " AND cd.type = @Type";
            // Worked cases: 5 adds no done filter; 4 keeps done = 1; 7 keeps not done; any other
            // type with showAll false keeps that type not done, and with showAll true keeps every
            // row of that type. A NULL done counts as not done.
            if (type == 4)
                sql += " AND cd.done = 1";
            else if (type == 7 || (!status && !showAll))
                sql += " AND COALESCE(cd.done, 0) = 0";
            // Empty devices means every device; the text goes through InList like the other id
            // lists.
            if (!string.IsNullOrEmpty(devices))
                sql += " AND cd.idDevices IN (" + InList(devices) + ")";
            // The filter is wrapped as "%text%", so "abc" matches "xabcx".
            if (!string.IsNullOrEmpty(filter))
                sql += " AND cd.description LIKE @Filter";
            // Only a leading "%" is added, so "abc" matches descriptions that end in "abc". When
            // both filters are given, both must hold.
            if (!string.IsNullOrEmpty(filterEnd))
                sql += " AND cd.description LIKE @FilterEnd";
            // Only the literal "DESC" gives descending order; any other value, including empty,
            // gives ascending, so no caller text reaches the ORDER BY.
            sql += " ORDER BY cd.requestDate " + (order == "DESC" ? "DESC" : "ASC");
            // Filter and FilterEnd are always sent, even when the SQL does not use them.
            return GetDataTable(sql, new { Type = type, Start = startDate, End = endDate, Filter = "%" + filter + "%", FilterEnd = "%" + filterEnd });
        }

        public void DeleteCommand(string id, int type, string p3, string p4)
        {
            // A soft delete: the row stays but drops out of GetCommands through its deletedAt
            // test.
            Execute("UPDATE CommandsDevices SET deletedAt = @Now WHERE idCommandsDevices = @Id", new { Id = G(id), Now = DateTime.Now });
        }

        /// <summary>Asks the user's devices to store a task code (a command per device).</summary>
        public void AddWorkCodeToDevice(string code, string taskName, string p3, string idDevices, string idUsers)
        {
            // One call inserts one command row for the single idDevices given. For code 12 and
            // task "Cleaning" the command text is "ADDWORKCODE;12;Cleaning". done = 0 keeps it
            // among the not-concluded commands, and requestDate and createdAt share one timestamp.
            Execute(@"INSERT INTO CommandsDevices (idCommandsDevices, idDevices, idUsers, idCommandsDevicesType, command, description, type, done, requestDate, createdAt)
                VALUES (@Id, @IdDevices, @IdUsers, @IdType, @Command, @Description, @TypeNumber, 0, @Now, @Now)",
                new { Id = Guid.NewGuid(), IdDevices = G(idDevices), IdUsers = G(idUsers), IdType = Guid.Empty, Command = "ADDWORKCODE;" + code + ";" + taskName, Description = taskName, TypeNumber = (int)CommandsDevicesType.FV, Now = DateTime.Now });
        }

        public void DeleteWorkCodeFromDevice(string code, string p2, string idDevices, string idUsers)
        {
            // Same command row shape as AddWorkCodeToDevice; for code 12 the command is
            // "DELETEWORKCODE;12" and the description is the code itself.
            Execute(@"INSERT INTO CommandsDevices (idCommandsDevices, idDevices, idUsers, idCommandsDevicesType, command, description, type, done, requestDate, createdAt)
                VALUES (@Id, @IdDevices, @IdUsers, @IdType, @Command, @Description, @TypeNumber, 0, @Now, @Now)",
                new { Id = Guid.NewGuid(), IdDevices = G(idDevices), IdUsers = G(idUsers), IdType = Guid.Empty, Command = "DELETEWORKCODE;" + code, Description = code, TypeNumber = (int)CommandsDevicesType.FV, Now = DateTime.Now });
        }

        /// <summary>Zones, by name; filter matches the name; hidden ones (inactive) only when asked.</summary>
        public DataTable GetZones(string filter = "", bool showHidden = false)
        {
            // Without showHidden only active = 1 zones are listed; filter is wrapped as "%text%"
            // and is applied only when it is non-empty.
            return GetDataTable("SELECT * FROM Zones WHERE deletedAt IS NULL" + (showHidden ? "" : " AND active = 1") + (string.IsNullOrEmpty(filter) ? "" : " AND name LIKE @Filter") + " ORDER BY name",
                new { Filter = "%" + filter + "%" });
        }

        public DataTable GetEmployeesZones(string idEmployee)
        {
            // A link is dropped when either the link or its zone is soft-deleted; the zone's name
            // is added to each row.
            return GetDataTable(@"SELECT ez.*, z.name FROM EmployeesZones ez INNER JOIN Zones z ON z.idZones = ez.idZones
                WHERE ez.deletedAt IS NULL AND z.deletedAt IS NULL AND ez.idEmployees = @IdEmployees", new { IdEmployees = G(idEmployee) });
        }

        public DataTable GetPolygons(string idZones)
        {
            // Returns every non-deleted geofence row of the zone, in no set order.
            return GetDataTable("SELECT * FROM ZonesGeofences WHERE deletedAt IS NULL AND idZones = @IdZones", new { IdZones = G(idZones) });
        }

        /// <summary>Distinct employees that entered in the interval, by device.</summary>
        public DataTable GetTotalDistinctEntriesByDevices(DateTime startDate, DateTime endDate)
        {
            // COUNT(DISTINCT) counts each employee once per device, however many movements they
            // have. The WHERE has no movement-type test, so any non-ignored movement counts, and
            // movements without a device are dropped by the inner join.
            return GetDataTable(@"SELECT d.idDevices, d.name, COUNT(DISTINCT m.idEmployee) AS total
                FROM Moviments m INNER JOIN Devices d ON d.idDevices = m.device
                WHERE m.deletedAt IS NULL AND m.ignored = 0 AND m.date BETWEEN @Start AND @End
                GROUP BY d.idDevices, d.name ORDER BY d.name", new { Start = startDate, End = endDate });
        }

        public DataTable GetTotalDistinctEntriesByZones(DateTime startDate, DateTime endDate)
        {
            // The same count per zone; movements with no zone are dropped by the inner join.
            return GetDataTable(@"SELECT z.idZones, z.name, COUNT(DISTINCT m.idEmployee) AS total
                FROM Moviments m INNER JOIN Zones z ON z.idZones = m.idZones
                WHERE m.deletedAt IS NULL AND m.ignored = 0 AND m.date BETWEEN @Start AND @End
                GROUP BY z.idZones, z.name ORDER BY z.name", new { Start = startDate, End = endDate });
        }

        #endregion

        #region Telework, temperature, tracking

        public DataTable GetTeleworkPictures(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Pictures whose employee row is missing are dropped by the inner join; rows are
            // sorted oldest first.
            return GetDataTable(@"SELECT tp.*, e.number, e.name FROM TeleworkPictures tp INNER JOIN Employees e ON e.idEmployees = tp.idEmployees
                WHERE tp.deletedAt IS NULL AND tp.idEmployees IN (" + InList(idEmployees) + ") AND tp.date BETWEEN @Start AND @End ORDER BY tp.date",
                new { Start = startDate, End = endDate });
        }

        public DataTable GetTeleworkPicturesByMovement(string idMovement, int type)
        {
            // url and portalURL come back as empty text columns that the caller can fill; only
            // pictures of the given type are returned.
            return GetDataTable(@"SELECT tp.*, e.number, '' AS url, '' AS portalURL FROM TeleworkPictures tp LEFT JOIN Employees e ON e.idEmployees = tp.idEmployees
                WHERE tp.deletedAt IS NULL AND tp.idMoviments = @IdMoviments AND tp.type = @Type ORDER BY tp.date",
                new { IdMoviments = G(idMovement), Type = type });
        }

        /// <summary>Temperature readings of the interval; filter 1 = only high, 2 = only normal, else all.</summary>
        public DataTable GetTemperatureRecord(int filter, DateTime startDate, DateTime endDate)
        {
            // Only movements with a temperature qualify; the movement id is returned as
            // idTemperatureRecord and temperatureAlarm as elevated.
            string sql = @"SELECT m.idMoviments AS idTemperatureRecord, m.date, m.temperature, m.temperatureAlarm AS elevated, e.number, e.name, dev.name AS device
                FROM Moviments m INNER JOIN Employees e ON e.idEmployees = m.idEmployee LEFT JOIN Devices dev ON dev.idDevices = m.device
                WHERE m.deletedAt IS NULL AND m.temperature IS NOT NULL AND m.date BETWEEN @Start AND @End";
            // Filter 1 keeps alarms only and 2 keeps non-alarms only; any other value, such as 0,
            // keeps both.
            if (filter == 1)
                sql += " AND m.temperatureAlarm = 1";
            else if (filter == 2)
                sql += " AND m.temperatureAlarm = 0";
            // Readings are sorted newest first.
            return GetDataTable(sql + " ORDER BY m.date DESC", new { Start = startDate, End = endDate });
        }

        /// <summary>Records a request to follow (approve) an item; returns its id, "-1" on failure.</summary>
        public string addTrackingRequests(string typeOfTracking, string idGeneral, string idEmployee, DateTime date, string idEmployeeWhoMadeTheRequest)
        {
            // The id is made here so it can be returned, as in addMoviment.
            Guid id = Guid.NewGuid();
            // The approval and deletion status texts start empty, and a fixed sentinel DateTime
            // (NotSet) fills both of their date columns until they are set.
            int result = Execute(@"INSERT INTO TrackingRequests (idTrackingRequests, typeOfTracking, idGeneral, idEmployeesRequest, idEmployeesWhoMadeTheRequest, dateRequest, approvedRejected, dateApprovedRejected, deleted, dateDeleted, createdAt)
                VALUES (@Id, @Type, @IdGeneral, @IdEmployee, @IdWho, @Date, '', @NotSet, '', @NotSet, @Now)",
                new { Id = id, Type = typeOfTracking, IdGeneral = G(idGeneral), IdEmployee = G(idEmployee), IdWho = G(idEmployeeWhoMadeTheRequest), Date = date, NotSet = new DateTime(1900, 1, 1), Now = DateTime.Now });
            return result > 0 ? id.ToString() : "-1";
        }

        public DataTable getTrackingRequestsByIdGeneral(string idGeneral)
        {
            // Requests of the item are sorted by request date, oldest first.
            return GetDataTable("SELECT * FROM TrackingRequests WHERE deletedAt IS NULL AND idGeneral = @IdGeneral ORDER BY dateRequest", new { IdGeneral = G(idGeneral) });
        }

        /// <summary>
        /// Requests of the employees made in the interval, or (searchByOccurrenceDate) whose movement, absence or vacation (idGeneral) falls in it,
        /// with that date (date) and the names of who made, approved or rejected, and deleted each.
        /// </summary>
        public DataTable getTrackingRequestsCompleteByEmployeeAndDate(string idEmployees, DateTime startDate, DateTime endDate, bool searchByOccurrenceDate)
        {
            // idGeneral is looked up in the movement, absence and vacation tables, and COALESCE
            // takes the first that matches. For example, an absence id leaves m.date NULL, so
            // a.startDate is used.
            string date = searchByOccurrenceDate ? "COALESCE(m.date, a.startDate, v.startDate)" : "tr.dateRequest";
            // The approver and deleter ids are stored as text, so the employee id is cast to
            // VARCHAR(36) to join them. The selected date column is always the occurrence date,
            // while the WHERE and ORDER BY use the expression chosen above.
            return GetDataTable(@"SELECT tr.*, e.number, e.name, COALESCE(m.date, a.startDate, v.startDate) AS date, ew.name AS nameEmployeesWhoMadeTheRequest, ea.name AS nameEmployeeApprove, ed.name AS nameEmployeeDeleted
                FROM TrackingRequests tr INNER JOIN Employees e ON e.idEmployees = tr.idEmployeesRequest
                LEFT JOIN Moviments m ON m.idMoviments = tr.idGeneral LEFT JOIN Absences a ON a.idAbsences = tr.idGeneral LEFT JOIN Vacations v ON v.idVacations = tr.idGeneral
                LEFT JOIN Employees ew ON ew.idEmployees = tr.idEmployeesWhoMadeTheRequest
                LEFT JOIN Employees ea ON CAST(ea.idEmployees AS VARCHAR(36)) = tr.idEmployeesApprovedRejected LEFT JOIN Employees ed ON CAST(ed.idEmployees AS VARCHAR(36)) = tr.idEmployeesDeleted
                WHERE tr.deletedAt IS NULL AND tr.idEmployeesRequest IN (" + InList(idEmployees) + ") AND " + date + " BETWEEN @Start AND @End ORDER BY " + date,
                new { Start = startDate, End = endDate });
        }

        public void updateTrackingRequestsApproved(string idTrackingRequests, string status, string idEmployeeApproveReject, DateTime date)
        {
            // The approver id is written as the raw string, without G, which matches the
            // text-typed column joined in the query above.
            Execute("UPDATE TrackingRequests SET approvedRejected = @Status, idEmployeesApprovedRejected = @IdEmployee, dateApprovedRejected = @Date, updatedAt = @Now WHERE idTrackingRequests = @Id",
                new { Status = status, IdEmployee = idEmployeeApproveReject, Date = date, Now = DateTime.Now, Id = G(idTrackingRequests) });
        }

        public void updateTrackingRequestsDeleted(string idTrackingRequests, string status, string idEmployeeDeleted, DateTime date)
        {
            // Same shape as the approval update, writing to the deletion columns instead.
            Execute("UPDATE TrackingRequests SET deleted = @Status, idEmployeesDeleted = @IdEmployee, dateDeleted = @Date, updatedAt = @Now WHERE idTrackingRequests = @Id",
                new { Status = status, IdEmployee = idEmployeeDeleted, Date = date, Now = DateTime.Now, Id = G(idTrackingRequests) });
        }

        #endregion

        #region Proof of life

        /// <summary>Proof-of-life records of the departments (list) in the interval; option 1 = only missing.</summary>
        public DataTable GetEmployeesProofOfLife(int optionSelected, DateTime startDate, DateTime endDate, string departmentIds)
        {
            // status 1 = proof of life given in the interval; no table holds a next date or notes
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.rhEmployeeNumber, e.name, d.name AS department, pl.*, pl.date AS DateProofOfLife,
                CASE WHEN pl.idEmployeesProofOfLife IS NULL THEN 0 ELSE 1 END AS status, NULL AS dateNextProofOfLife, NULL AS notes
                FROM Employees e
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN EmployeesProofOfLife pl ON pl.idEmployees = e.idEmployees AND pl.deletedAt IS NULL AND pl.date BETWEEN @Start AND @End
                WHERE e.deletedAt IS NULL AND e.idDepartment IN (" + InList(departmentIds) + ")" + (optionSelected == 1 ? " AND pl.idEmployeesProofOfLife IS NULL" : "") +
                " ORDER BY e.number", new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// One row per employee comes from the left join when there is no record, or one row per
        /// record otherwise. Taking each employee's max status gives 1 if any record exists. For
        /// example, statuses of 1, 1 and 0 give success 2 and suspended 1.
        /// </summary>
        public DataTable GetEmployeesProofOfLifeByYear(string departmentIds)
        {
            // This year's employees with (success) and without (suspended) a proof of life; no table holds a due date for pending ones.
            var employees = GetEmployeesProofOfLife(0, new DateTime(DateTime.Today.Year, 1, 1), new DateTime(DateTime.Today.Year, 12, 31, 23, 59, 59), departmentIds).Rows.Cast<DataRow>()
                .GroupBy(r => r["idEmployees"]).Select(g => g.Max(r => Convert.ToInt32(r["status"]))).ToList();
            DataTable result = new DataTable();
            result.Columns.Add("year", typeof(int));
            result.Columns.Add("totalPendent", typeof(int));
            result.Columns.Add("totalSuspended", typeof(int));
            result.Columns.Add("totalSuccess", typeof(int));
            // totalPendent is always 0 here; each employee is counted in exactly one of the other
            // two totals.
            result.Rows.Add(DateTime.Today.Year, 0, employees.Count(x => x == 0), employees.Count(x => x == 1));
            return result;
        }

        public DataTable GetEmployeesProofOfLifeTotalByDay(DateTime startDate, DateTime endDate, string departmentIds)
        {
            // Every record is fetched, not distinct employees, so two records by one employee on
            // one day count as 2.
            DataTable dt = GetDataTable(@"SELECT pl.date FROM EmployeesProofOfLife pl INNER JOIN Employees e ON e.idEmployees = pl.idEmployees
                WHERE pl.deletedAt IS NULL AND e.idDepartment IN (" + InList(departmentIds) + ") AND pl.date BETWEEN @Start AND @End",
                new { Start = startDate, End = endDate });
            DataTable result = new DataTable();
            result.Columns.Add("date", typeof(DateTime));
            result.Columns.Add("total", typeof(int));
            // Records are grouped by the date part and sorted by day; days without records get no
            // row.
            foreach (var day in dt.Rows.Cast<DataRow>().GroupBy(r => Convert.ToDateTime(r["date"]).Date).OrderBy(g => g.Key))
                result.Rows.Add(day.Key, day.Count());
            return result;
        }

        public DataTable GetProofOfLifeReport(DateTime startDate, DateTime endDate, string departmentIds)
        {
            // Option 0 adds no "missing only" condition, so every employee of the departments is
            // listed, with or without a record.
            return GetEmployeesProofOfLife(0, startDate, endDate, departmentIds);
        }

        public DataTable GetProofOfLifeReportEmployees(DateTime startDate, DateTime endDate, int option, string departmentIds, bool p5)
        {
            // option is passed through as is: 1 lists only employees with no record in the
            // interval, and any other value lists all.
            return GetEmployeesProofOfLife(option, startDate, endDate, departmentIds);
        }

        /// <summary>Per department: employees, and how many gave proof of life in the interval.</summary>
        public DataTable GetProofOfLifeReportStatistics(DateTime startDate, DateTime endDate, string departmentIds, bool p4)
        {
            // COUNT(DISTINCT pl.idEmployees) skips the NULLs from the left join, so done counts
            // employees with at least one record. Employees without a department are dropped by
            // the inner join.
            return GetDataTable(@"SELECT d.idDepartment, d.name AS department, COUNT(DISTINCT e.idEmployees) AS total, COUNT(DISTINCT pl.idEmployees) AS done
                FROM Employees e
                INNER JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN EmployeesProofOfLife pl ON pl.idEmployees = e.idEmployees AND pl.deletedAt IS NULL AND pl.date BETWEEN @Start AND @End
                WHERE e.deletedAt IS NULL AND e.idDepartment IN (" + InList(departmentIds) + @")
                GROUP BY d.idDepartment, d.name ORDER BY d.name", new { Start = startDate, End = endDate });
        }

        #endregion
    }
}
