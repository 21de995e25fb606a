/*
 * Reads and updates per-day work resume records, their extra hours periods, processed extra hours
 * and their types, hours package balances and day totals, and yearly salary and training figures,
 * all as parameterized SQL through the shared Scalar, Execute and GetDataTable helpers. Deletions
 * are soft: rows get deletedAt set, and each read skips rows of its main table whose deletedAt is
 * set. Most updates also stamp updatedAt with DateTime.Now. Single values travel as parameters,
 * while employee lists are spliced into IN clauses through InList. Several reads then add integer
 * minute columns with AddMinutes, so callers can read extra hours as numbers.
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
        /// <summary>A day's work resume with its employee (idEmployees, number, name/emplName, rhEmployeeNumber, photo, removeLunchHour, removeLunchHourWithoutMoviments), department (depName/department) and schedule (schedule, idSchedules, entryHour, exitHour).</summary>
        private const string WorkResumeSelect = @"SELECT w.*, w.idEmployee AS idEmployees, e.number, e.name, e.name AS emplName, e.rhEmployeeNumber, e.photo, e.numberProfessionalSituation, e.removeLunchHour, e.removeLunchHourWithoutMoviments,
                    d.name AS depName, d.name AS department, s.name AS schedule, s.idSchedules, s.entryHour, s.exitHour
                FROM WorkResume w
                INNER JOIN Employees e ON e.idEmployees = w.idEmployee
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN Schedules s ON s.idSchedules = w.idSchedule
                WHERE w.deletedAt IS NULL AND e.deletedAt IS NULL ";

        #region Locking

        /// <summary>True when the employee's day is closed (locked by the administration).</summary>
        public bool CheckIfDayIsLocked(string idEmployee, DateTime date)
        {
            // The day is matched as a half-open range from date.Date to the next midnight, so a
            // date passed with any time, such as 14:30, still covers every row of that calendar
            // day.
            object count = Scalar("SELECT COUNT(*) FROM WorkResume WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND date >= @Start AND date < @End AND closed = 1",
                new { IdEmployee = G(idEmployee), Start = date.Date, End = date.Date.AddDays(1) });
            // The day counts as locked when at least one live row of that day has closed = 1; a
            // null scalar is treated as not locked.
            return count != null && Convert.ToInt32(count) > 0;
        }

        /// <summary>True when the employee's day is closed to the employee's own changes.</summary>
        public bool CheckIfDayIsLockedToEmployees(string idEmployee, DateTime date)
        {
            // Same day range as CheckIfDayIsLocked, but it reads the separate closedToEmployees
            // flag, so a day can be closed for one side and open for the other.
            object count = Scalar("SELECT COUNT(*) FROM WorkResume WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND date >= @Start AND date < @End AND closedToEmployees = 1",
                new { IdEmployee = G(idEmployee), Start = date.Date, End = date.Date.AddDays(1) });
            return count != null && Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// Sets only the closed flag read by CheckIfDayIsLocked and leaves closedToEmployees as it
        /// is; the row is matched by id alone, without a deletedAt check.
        /// </summary>
        public void changeWorkResumeClosedState(string idWorkResume, bool closed)
        {
            Execute("UPDATE WorkResume SET closed = @Closed, updatedAt = @Now WHERE idWorkResume = @Id", new { Closed = closed, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        /// <summary>
        /// The counterpart of changeWorkResumeClosedState for the closedToEmployees flag read by
        /// CheckIfDayIsLockedToEmployees.
        /// </summary>
        public void ChangeWorkResumeClosedToEmployeesState(string idWorkResume, bool closed)
        {
            Execute("UPDATE WorkResume SET closedToEmployees = @Closed, updatedAt = @Now WHERE idWorkResume = @Id", new { Closed = closed, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        #endregion

        #region Work resume

        /// <summary>
        /// Work resume days of the interval for one employee (filter) and/or a quoted list
        /// (employeesSelected); onlyFailsDays keeps the days with faults (with showFaults also those
        /// with missing movements), useContingent the days with approved extra hours, resolved the days
        /// with extra hours, showVacationDays the closed days.
        /// </summary>
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string filter = "", string employeesSelected = "", bool onlyFailsDays = false, bool showFaults = false, bool useContingent = false, bool resolved = false, bool date = false, bool showVacationDays = false)
        {
            // Empty parts are dropped before joining, so filter "a" with employeesSelected "b,c"
            // gives "a,b,c", one empty part gives just the other, and both empty give "" and no
            // employee restriction.
            string ids = string.Join(",", new[] { filter, employeesSelected }.Where(x => !string.IsNullOrEmpty(x)));
            // BETWEEN includes both endpoints, so rows dated exactly on startDate or endDate are
            // returned.
            string sql = WorkResumeSelect + "AND w.date BETWEEN @Start AND @End";
            if (ids != "")
                sql += " AND w.idEmployee IN (" + InList(ids) + ")";
            // showFaults only widens the filter when onlyFailsDays is set; on its own it changes
            // nothing.
            if (onlyFailsDays)
                sql += showFaults ? " AND (w.fault = 1 OR w.hasExceptions = 1)" : " AND w.fault = 1";
            if (useContingent)
                sql += " AND w.extraHoursAproved = 1";
            // The vacation-days option narrows to days with closed = 1.
            if (showVacationDays)
                sql += " AND w.closed = 1";
            // Rows are sorted by employee number and then by day, so each employee's days come out
            // together and in order.
            DataTable dt = GetDataTable(sql + " ORDER BY e.number, w.date", new { Start = startDate, End = endDate });
            // The resolved filter runs in memory after the query: a row stays only when extraHours
            // is not null and its time of day is above zero, so 01:30 is kept and 00:00 is
            // dropped; the date part of the value is ignored.
            return resolved ? Filter(dt, row => row["extraHours"] != DBNull.Value && Convert.ToDateTime(row["extraHours"]).TimeOfDay > TimeSpan.Zero) : dt;
        }

        /// <summary>Work resume days of the listed employees, narrowed to the kinds of day asked for.</summary>
        public DataTable GetWorkResume(DateTime startDate, DateTime endDate, string filterEmployees, bool onlyMissingClocks, bool onlyWithMovements, bool onlyWithExtraHours, bool onlyWithLate, bool onlyWithEarllyLeave, bool onlyWithAbsenteeism)
        {
            // Unlike the other overload, the employee list is always put into the IN clause, with
            // no check for an empty list.
            string sql = WorkResumeSelect + "AND w.date BETWEEN @Start AND @End AND w.idEmployee IN (" + InList(filterEmployees) + ")";
            if (onlyMissingClocks)
                sql += " AND w.fault = 1";
            // A day counts as having movements when the same employee has a live, non-ignored
            // movement between the day's startOfDay and endOfDay, both ends included.
            if (onlyWithMovements)
                sql += " AND EXISTS (SELECT 1 FROM Moviments m WHERE m.deletedAt IS NULL AND m.ignored = 0 AND m.idEmployee = w.idEmployee AND m.date >= w.startOfDay AND m.date <= w.endOfDay)";
            if (onlyWithLate)
                sql += " AND w.late = 1";
            if (onlyWithEarllyLeave)
                sql += " AND w.earlyLeave = 1";
            if (onlyWithAbsenteeism)
                sql += " AND w.isOnAbsences = 1";
            DataTable dt = GetDataTable(sql + " ORDER BY e.number, w.date", new { Start = startDate, End = endDate });
            // Extra hours are filtered in memory the same way as the resolved option of the other
            // overload: a null or zero time of day drops the row.
            if (onlyWithExtraHours)
                dt = Filter(dt, row => row["extraHours"] != DBNull.Value && Convert.ToDateTime(row["extraHours"]).TimeOfDay > TimeSpan.Zero);
            // The minute columns are added after filtering, so they cover only the rows returned;
            // calling AddMinutes again on the same table would fail because DataTable.Columns.Add
            // rejects a duplicate column name.
            AddMinutes(dt, "HoursExtra", "extraHours");
            AddMinutes(dt, "HoursExtraOriginal", "extraHoursOriginalValue");
            AddMinutes(dt, "HoursExtraManual", "extraHoursManualValue");
            return dt;
        }

        /// <summary>Adds column name: the minutes of column's time of day (a time kept on SharedUtils.GetMinimunDate()), 0 when null; the overtime pages read extra hours so.</summary>
        private static void AddMinutes(DataTable dt, string name, string column)
        {
            // Each value is read as a time of day and turned into whole minutes, so 02:15 gives
            // 135 and 00:01:30 gives 1 because the cast drops the seconds; a null gives 0.
            dt.Columns.Add(name, typeof(int));
            foreach (DataRow row in dt.Rows)
                row[name] = row[column] == DBNull.Value ? 0 : (int)Convert.ToDateTime(row[column]).TimeOfDay.TotalMinutes;
        }

        /// <summary>
        /// Like the other single-column setters below, this matches the row by id only and does not
        /// look at the closed flags.
        /// </summary>
        public void ChangeWorkResumeDriveHour(string idWorkResume, bool driveHour)
        {
            Execute("UPDATE WorkResume SET driveHour = @Value, updatedAt = @Now WHERE idWorkResume = @Id", new { Value = driveHour, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        /// <summary>
        /// Only switches the manual flag; the manual value itself is written separately by
        /// ChangeWorkResumeEfectiveWorkHoursManualValue.
        /// </summary>
        public void ChangeWorkResumeEfectiveWorkHoursManual(string idWorkResume, bool manual)
        {
            Execute("UPDATE WorkResume SET efectiveWorkHoursManual = @Value, updatedAt = @Now WHERE idWorkResume = @Id", new { Value = manual, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        /// <summary>
        /// Writes the manual effective hours value without touching efectiveWorkHoursManual, so
        /// switching a day to a manual value takes both calls.
        /// </summary>
        public void ChangeWorkResumeEfectiveWorkHoursManualValue(string idWorkResume, DateTime value)
        {
            Execute("UPDATE WorkResume SET efectiveWorkHoursManualValue = @Value, updatedAt = @Now WHERE idWorkResume = @Id", new { Value = value, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        public void ChangeWorkResumeObservations(string idWorkResume, string observations)
        {
            // The observations text is stored in the comments column.
            Execute("UPDATE WorkResume SET comments = @Value, updatedAt = @Now WHERE idWorkResume = @Id", new { Value = observations, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        public void ChangeWorkResumeValidatedForExport(string idWorkResume, bool validated)
        {
            Execute("UPDATE WorkResume SET validatedForExport = @Value, updatedAt = @Now WHERE idWorkResume = @Id", new { Value = validated, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        public void UpdateWorkResumeIsHoliday(string idWorkResume, bool isHoliday)
        {
            Execute("UPDATE WorkResume SET isHoliday = @Value, updatedAt = @Now WHERE idWorkResume = @Id", new { Value = isHoliday, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        /// <summary>
        /// The approval flag and the three texts are written in one statement, so each call
        /// overwrites all four, including with empty strings.
        /// </summary>
        public void changeWorkResumeExtraHoursApprovedAndComents(string idWorkResume, bool approved, string validationObs, string compensation, string fundament)
        {
            Execute("UPDATE WorkResume SET extraHoursAproved = @Approved, validationObs = @Obs, compensation = @Compensation, fundament = @Fundament, updatedAt = @Now WHERE idWorkResume = @Id",
                new { Approved = approved, Obs = validationObs, Compensation = compensation, Fundament = fundament, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        /// <summary>
        /// The flag and the value are written together; GetWorkResume then exposes this value as
        /// HoursExtraManual minutes.
        /// </summary>
        public void changeWorkResumeExtraHoursManual(string idWorkResume, bool manual, DateTime value)
        {
            Execute("UPDATE WorkResume SET extraHoursManual = @Manual, extraHoursManualValue = @Value, updatedAt = @Now WHERE idWorkResume = @Id",
                new { Manual = manual, Value = value, Now = DateTime.Now, Id = G(idWorkResume) });
        }

        #endregion

        #region Work resume extra hours

        public void AddWorkResumeExtraHours(string idWorkResume, DateTime extraStart, DateTime extraEnd, DateTime extraHours, bool approved)
        {
            // Each call inserts a new period with its own Guid and empty validation, compensation
            // and fundament texts, so one work resume can collect several periods and repeated
            // calls add duplicates.
            Execute(@"INSERT INTO WorkResumeExtraHours (idWorkResumeExtraHours, idWorkResume, extraStart, extraEnd, extraHours, extraHoursApproved, validationObs, compensation, fundament, createdAt)
                VALUES (@Id, @IdWorkResume, @Start, @End, @Hours, @Approved, '', '', '', @Now)",
                new { Id = Guid.NewGuid(), IdWorkResume = G(idWorkResume), Start = extraStart, End = extraEnd, Hours = extraHours, Approved = approved, Now = DateTime.Now });
        }

        public void DeleteWorkResumeExtraHours(string idWorkResume)
        {
            // Soft-deletes every live period of one work resume; periods already deleted keep
            // their first deletedAt because of the deletedAt IS NULL guard.
            Execute("UPDATE WorkResumeExtraHours SET deletedAt = @Now WHERE idWorkResume = @Id AND deletedAt IS NULL", new { Now = DateTime.Now, Id = G(idWorkResume) });
        }

        public void DeleteWorkResumeExtraHoursById(string idWorkResumeExtraHours)
        {
            // Deletes a single period by its own id; with no deletedAt guard, deleting it again
            // overwrites the earlier timestamp.
            Execute("UPDATE WorkResumeExtraHours SET deletedAt = @Now WHERE idWorkResumeExtraHours = @Id", new { Now = DateTime.Now, Id = G(idWorkResumeExtraHours) });
        }

        public void ChangeWorkResumeExtraHoursDetailsApprovedAndComents(string idWorkResumeExtraHours, bool approved, string validationObs, string compensation, string fundament, DateTime extraHours)
        {
            // Besides the approval and the texts, the period's extraHours value is overwritten
            // too.
            Execute("UPDATE WorkResumeExtraHours SET extraHoursApproved = @Approved, validationObs = @Obs, compensation = @Compensation, fundament = @Fundament, extraHours = @Hours, updatedAt = @Now WHERE idWorkResumeExtraHours = @Id",
                new { Approved = approved, Obs = validationObs, Compensation = compensation, Fundament = fundament, Hours = extraHours, Now = DateTime.Now, Id = G(idWorkResumeExtraHours) });
        }

        /// <summary>
        /// The extra hours periods of a work resume day, or (with dates) of the listed employees'
        /// days in the interval.
        /// </summary>
        public DataTable GetWorkResumeExtraHoursDetails(string idWorkResume, DateTime startDate = default(DateTime), DateTime endDate = default(DateTime), bool p4 = false)
        {
            // Each row gets a constant toDelete column of 1 next to the period, its day, the
            // employee and the department.
            string sql = @"SELECT weh.*, 1 AS toDelete, w.idEmployee, w.date, w.closed, e.number, e.name AS emplName, d.name AS depName
                FROM WorkResumeExtraHours weh
                INNER JOIN WorkResume w ON w.idWorkResume = weh.idWorkResume
                INNER JOIN Employees e ON e.idEmployees = w.idEmployee
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE weh.deletedAt IS NULL AND w.deletedAt IS NULL ";
            // A default startDate selects the single-day mode, where idWorkResume is one work
            // resume id; any other startDate makes idWorkResume an employee list for the interval,
            // and an unset endDate then leaves BETWEEN with an upper bound of DateTime.MinValue,
            // which no day can meet.
            DataTable dt = startDate == default(DateTime)
                ? GetDataTable(sql + "AND weh.idWorkResume = @Id ORDER BY weh.extraStart", new { Id = G(idWorkResume) })
                : GetDataTable(sql + "AND w.idEmployee IN (" + InList(idWorkResume) + ") AND w.date BETWEEN @Start AND @End ORDER BY e.number, weh.extraStart",
                new { Start = startDate, End = endDate });
            // The period's extraHours time of day becomes the integer HoursExtra column, as in
            // GetWorkResume.
            AddMinutes(dt, "HoursExtra", "extraHours");
            return dt;
        }

        #endregion

        #region Extra hours

        /// <summary>Processed extra hours of the employees (list) in the interval, optionally of one type.</summary>
        public DataTable GetEmployeeDatePeriodExtraHours(string idEmployee, DateTime startDate, DateTime endDate, string idTypeExtraHours = "")
        {
            // quantity is also returned as numberHours, and the type filter is only added to the
            // SQL when idTypeExtraHours is not empty.
            return GetDataTable(@"SELECT eh.*, eh.quantity AS numberHours, e.number, e.rhEmployeeNumber, e.name AS emplName, e.notes, d.name AS department, d.code AS departmentCode,
                    teh.code, teh.name AS description, teh.factor
                FROM ExtraHours eh
                INNER JOIN Employees e ON e.idEmployees = eh.idEmployees
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN TypeExtraHours teh ON teh.idTypeExtraHours = eh.idTypeExtraHours
                WHERE eh.deletedAt IS NULL AND eh.idEmployees IN (" + InList(idEmployee) + ") AND eh.date BETWEEN @Start AND @End" +
                (string.IsNullOrEmpty(idTypeExtraHours) ? "" : " AND eh.idTypeExtraHours = @IdType") + " ORDER BY e.number, eh.date",
                new { Start = startDate, End = endDate, IdType = G(idTypeExtraHours) });
        }

        public void DeleteExtraHoursFromEmployeeOnPeriod(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Soft-deletes one employee's live processed extra hours with dates from startDate to
            // endDate, both included.
            Execute("UPDATE ExtraHours SET deletedAt = @Now WHERE deletedAt IS NULL AND idEmployees = @IdEmployees AND date BETWEEN @Start AND @End",
                new { Now = DateTime.Now, IdEmployees = G(idEmployee), Start = startDate, End = endDate });
        }

        public DataTable GetAllTypeExtraHours()
        {
            // Types are ordered by name.
            return GetDataTable("SELECT * FROM TypeExtraHours WHERE deletedAt IS NULL ORDER BY name");
        }

        public DataTable GetEmployeesTypeExtraHours(string idEmployees)
        {
            return GetDataTable(@"SELECT eteh.*, teh.name, teh.code FROM EmployeesTypeExtraHours eteh LEFT JOIN TypeExtraHours teh ON teh.idTypeExtraHours = eteh.idTypeExtraHours
                WHERE eteh.deletedAt IS NULL AND eteh.idEmployees = @IdEmployees", new { IdEmployees = G(idEmployees) });
        }

        public DataTable GetTypeExtraHoursByCountry(string idCountry)
        {
            return GetDataTable("SELECT * FROM TypeExtraHoursByCountry WHERE deletedAt IS NULL AND idCountry = @IdCountry", new { IdCountry = G(idCountry) });
        }

        public int DeleteTypeExtraHoursByCountry(string idTypeExtraHoursByCountry)
        {
            // Returns whatever Execute returns for the soft delete.
            return Execute("UPDATE TypeExtraHoursByCountry SET deletedAt = @Now WHERE idTypeExtraHoursByCountry = @Id", new { Now = DateTime.Now, Id = G(idTypeExtraHoursByCountry) });
        }

        #endregion

        #region Hours package

        public DataTable GetAllHoursPackageFiltrerByAllEmployeesMonth(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Both ends of the interval are included, and rows are grouped by employee number and
            // then by date.
            return GetDataTable(@"SELECT hp.*, e.number, e.name FROM HoursPackage hp INNER JOIN Employees e ON e.idEmployees = hp.idEmployee
                WHERE hp.deletedAt IS NULL AND hp.idEmployee IN (" + InList(idEmployees) + ") AND hp.date BETWEEN @Start AND @End ORDER BY e.number, hp.date",
                new { Start = startDate, End = endDate });
        }

        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndBeforeDate(string idEmployee, DateTime date)
        {
            // Only packages dated strictly before date are returned, oldest first.
            return GetDataTable("SELECT * FROM HoursPackage WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND date < @Date ORDER BY date",
                new { IdEmployee = G(idEmployee), Date = date });
        }

        public DataTable GetAllHoursPackageFiltrerByIdEmployeeAndDate(string idEmployee, int month, int year)
        {
            // Matches the stored month and year columns rather than the date, which
            // InsertHoursPackage fills from the date's Month and Year.
            return GetDataTable("SELECT * FROM HoursPackage WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND month = @Month AND year = @Year",
                new { IdEmployee = G(idEmployee), Month = month, Year = year });
        }

        public void InsertHoursPackage(string idEmployee, DateTime date, int balance)
        {
            // month and year are copied from date at insert, which is what the month lookup above
            // relies on.
            Execute("INSERT INTO HoursPackage (idHoursPackage, idEmployee, date, month, year, balance, createdAt) VALUES (@Id, @IdEmployee, @Date, @Month, @Year, @Balance, @Now)",
                new { Id = Guid.NewGuid(), IdEmployee = G(idEmployee), Date = date, Month = date.Month, Year = date.Year, Balance = balance, Now = DateTime.Now });
        }

        /// <summary>Sum of the day totals of the employee's month (TotalManual where set manually).</summary>
        public DataTable GetTotalHoursPackageFromMonthOfEmployee(string idEmployee, int month, int year, int p4)
        {
            // Both the automatic and the manual totals of the month are summed, whatever the
            // manual flag; with no matching rows SQL returns one row with NULL in both sums.
            return GetDataTable(@"SELECT SUM(total) AS total, SUM(totalManual) AS totalManual FROM HoursPackageResume
                WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND month = @Month AND year = @Year",
                new { IdEmployee = G(idEmployee), Month = month, Year = year });
        }

        public DataTable GetHoursPackageResumeDay(string idEmployee, DateTime date)
        {
            // The day is matched through the day, month and year columns written by
            // InsertHoursPackageResume.
            return GetDataTable("SELECT * FROM HoursPackageResume WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND year = @Year AND month = @Month AND day = @Day",
                new { IdEmployee = G(idEmployee), Year = date.Year, Month = date.Month, Day = date.Day });
        }

        /// <summary>Adds the day's hours package total; returns the new id, "-1" on failure.</summary>
        public string InsertHoursPackageResume(string idEmployee, short total, DateTime date, bool approved, string idTypeHourPackageReal, bool locked)
        {
            // The id is made before the insert so it can be returned to the caller.
            Guid id = Guid.NewGuid();
            // A new day starts with totalManual 0, justificationByEmployee 0 and empty notes, and
            // the short total is stored as a double.
            int result = Execute(@"INSERT INTO HoursPackageResume (idHoursPackageResume, idEmployee, date, day, month, year, total, totalManual, approved, locked, idTypeHourPackageReal, justificationByEmployee, notesByEmployee, createdAt)
                VALUES (@Id, @IdEmployee, @Date, @Day, @Month, @Year, @Total, 0, @Approved, @Locked, @IdType, 0, '', @Now)",
                new { Id = id, IdEmployee = G(idEmployee), Date = date, Day = date.Day, Month = date.Month, Year = date.Year, Total = (double)total, Approved = approved, Locked = locked, IdType = GOrNull(idTypeHourPackageReal), Now = DateTime.Now });
            // When Execute reports no row written, the string "-1" is returned instead of the id.
            return result > 0 ? id.ToString() : "-1";
        }

        public int UpdateHoursPackageResumeApproved(string idHoursPackageResume, string idEmployee, DateTime date, bool approved, string p5)
        {
            // The row is found by idHoursPackageResume alone.
            return Execute("UPDATE HoursPackageResume SET approved = @Approved, updatedAt = @Now WHERE idHoursPackageResume = @Id",
                new { Approved = approved, Now = DateTime.Now, Id = G(idHoursPackageResume) });
        }

        public void UpdateHoursPackageResumeJustificationAndNotesByEmployee(string idHoursPackageResume, bool justification, string notes)
        {
            // The justification flag and the notes are overwritten together.
            Execute("UPDATE HoursPackageResume SET justificationByEmployee = @Justification, notesByEmployee = @Notes, updatedAt = @Now WHERE idHoursPackageResume = @Id",
                new { Justification = justification, Notes = notes, Now = DateTime.Now, Id = G(idHoursPackageResume) });
        }

        public void UpdateHoursPackageResumeLocked(string idHoursPackageResume, bool locked)
        {
            // Sets only the locked flag given at insert; the other columns stay as they are.
            Execute("UPDATE HoursPackageResume SET locked = @Locked, updatedAt = @Now WHERE idHoursPackageResume = @Id", new { Locked = locked, Now = DateTime.Now, Id = G(idHoursPackageResume) });
        }

        public void UpdateHoursPackageResumeManual(string idHoursPackageResume, bool manual, int totalManual)
        {
            // The manual flag and the manual total are written together; the manual total is what
            // GetTotalHoursPackageFromMonthOfEmployee sums as totalManual.
            Execute("UPDATE HoursPackageResume SET manual = @Manual, totalManual = @Total, updatedAt = @Now WHERE idHoursPackageResume = @Id",
                new { Manual = manual, Total = (double)totalManual, Now = DateTime.Now, Id = G(idHoursPackageResume) });
        }

        /// <summary>Hours package days of the employees (list) in the interval still to approve.</summary>
        public DataTable GetHoursPackageToApprove(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Only days with approved = 0 are returned, with the interval included at both ends.
            return GetDataTable(@"SELECT hpr.*, e.number, e.name FROM HoursPackageResume hpr INNER JOIN Employees e ON e.idEmployees = hpr.idEmployee
                WHERE hpr.deletedAt IS NULL AND hpr.approved = 0 AND hpr.idEmployee IN (" + InList(idEmployees) + ") AND hpr.date BETWEEN @Start AND @End ORDER BY e.number, hpr.date",
                new { Start = startDate, End = endDate });
        }

        /// <summary>The employee's hours package days of the interval with a negative total, to justify.</summary>
        public DataTable GetHoursPackageToJustificationByEmployee(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Only days with a total below zero are returned; a total of exactly 0 needs no
            // justification here.
            return GetDataTable("SELECT * FROM HoursPackageResume WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND date BETWEEN @Start AND @End AND total < 0 ORDER BY date",
                new { IdEmployee = G(idEmployee), Start = startDate, End = endDate });
        }

        #endregion

        #region Accumulated

        /// <summary>Salary per month of the employees (list) for the year.</summary>
        public DataTable GetSalaryAccumulatedByMonth(string idEmployeesList, int month, int year)
        {
            // Months from the start of the year up to and including month are returned, so month 4
            // gives months 1 to 4 of that year.
            return GetDataTable(@"SELECT es.*, e.number, e.name FROM EmployeesSalary es INNER JOIN Employees e ON e.idEmployees = es.idEmployees
                WHERE es.deletedAt IS NULL AND es.idEmployees IN (" + InList(idEmployeesList) + ") AND es.year = @Year AND es.month <= @Month ORDER BY e.number, es.month",
                new { Year = year, Month = month });
        }

        /// <summary>Training records of the employees (list) of the year.</summary>
        public DataTable GetTrainingAccumulatedByYear(string idEmployees, int year)
        {
            // The year is a half-open range from January 1 to the next January 1 on startDate, so
            // a training that starts in the year counts even if it ends in the next one.
            return GetDataTable(@"SELECT t.*, e.number, e.name AS employeeName FROM Training t INNER JOIN Employees e ON e.idEmployees = t.idEmployees
                WHERE t.deletedAt IS NULL AND t.idEmployees IN (" + InList(idEmployees) + ") AND t.startDate >= @Start AND t.startDate < @End ORDER BY e.number, t.startDate",
                new { Start = new DateTime(year, 1, 1), End = new DateTime(year + 1, 1, 1) });
        }

        #endregion
    }
}
