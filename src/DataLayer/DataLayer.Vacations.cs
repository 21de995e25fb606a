/*
 * Reads and writes employee vacation periods, the yearly vacation resume and absences that affect
 * vacations, sending writes through Execute and reads through GetDataTable, each with an anonymous
 * parameter object. Deletion is soft: a row gets deletedAt, and every read built on VacationSelect
 * skips deleted vacations and deleted employees. Approval is held in two flags, approved for the
 * administrator and approvedBySuperior for the superior, and reads that filter on approval test
 * only approved. Year queries place a vacation in the year of its startDate, while period queries
 * use an inclusive overlap test. GetEmployeeDatePeriodVacations combines the period query with
 * each year's resume and vacations to mark which vacations draw on older days.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>A vacation with its employee (number, name), department (depName) and type (vacationsDescription).</summary>
        private const string VacationSelect = @"SELECT v.*, v.description AS observations, e.number, e.name, e.name AS emplName, e.numberProfessionalSituation, e.rhEmployeeNumber, e.idDepartment, d.name AS depName, vt.vacationsDescription
                FROM Vacations v
                INNER JOIN Employees e ON e.idEmployees = v.idEmployees
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN VacationsType vt ON vt.idVacationsType = v.idVacationsType
                WHERE v.deletedAt IS NULL AND e.deletedAt IS NULL ";

        /// <summary>Adds a vacation period; its new id goes to idVacations. 0 on success, -1 on failure.</summary>
        public int addEmployeeVacations(string idEmployee, DateTime startDate, DateTime endDate, double numberDays, string description, bool approved, string idVacationsType, ref string idVacations, bool fullDay = false)
        {
            // The id is created here rather than by the database so it can be handed back through
            // idVacations without a second query.
            Guid id = Guid.NewGuid();
            // The one approved value fills both approved and approvedBySuperior, and
            // dateOfProccess and createdAt share the same moment; a null description is stored as
            // an empty string.
            int result = Execute(@"INSERT INTO Vacations (idVacations, idEmployees, startDate, endDate, numberDays, description, approved, approvedBySuperior, idVacationsType, fullDay, dateOfProccess, createdAt)
                VALUES (@Id, @IdEmployees, @Start, @End, @Days, @Description, @Approved, @Approved, @IdType, @FullDay, @Now, @Now)",
                new { Id = id, IdEmployees = G(idEmployee), Start = startDate, End = endDate, Days = numberDays, Description = description ?? "", Approved = approved, IdType = GOrNull(idVacationsType), FullDay = fullDay, Now = DateTime.Now });
            // Any count of zero or less is treated as failure, and idVacations is then left
            // exactly as the caller passed it.
            if (result <= 0)
                return -1;
            idVacations = id.ToString();
            return 0;
        }

        /// <summary>
        /// Returns the raw Execute result; approvedBySuperior, fullDay and the employee are left
        /// untouched, and the description is stored without the empty-string default that the
        /// insert applies.
        /// </summary>
        public int updateVacations(string idVacation, DateTime startDate, DateTime endDate, double numberDays, string description, bool approved, string idVacationsType)
        {
            return Execute(@"UPDATE Vacations SET startDate = @Start, endDate = @End, numberDays = @Days, description = @Description, approved = @Approved, idVacationsType = @IdType, updatedAt = @Now
                WHERE idVacations = @Id", new { Start = startDate, End = endDate, Days = numberDays, Description = description, Approved = approved, IdType = GOrNull(idVacationsType), Now = DateTime.Now, Id = G(idVacation) });
        }

        /// <summary>
        /// Only touches updatedAt, which moves the vacation out of
        /// GetEmployeeAllVacationsYearByUpdatedAt for any date up to now.
        /// </summary>
        public void updateVacationsUpdatedAt(string idVacations)
        {
            Execute("UPDATE Vacations SET updatedAt = @Now WHERE idVacations = @Id", new { Now = DateTime.Now, Id = G(idVacations) });
        }

        /// <summary>The superior's approval of a vacation; -1 on failure.</summary>
        public int updateVacationsApproved(string idVacations, string justification, bool approved)
        {
            // Sets only approvedBySuperior; approved, which the approved-only reads test, stays as
            // it was.
            return Execute("UPDATE Vacations SET approvedBySuperior = @Approved, justification = @Justification, updatedAt = @Now WHERE idVacations = @Id",
                new { Approved = approved, Justification = justification, Now = DateTime.Now, Id = G(idVacations) });
        }

        /// <summary>The administrator's approval of a vacation; -1 on failure.</summary>
        public int updateVacationsApprovedAdmin(string idVacations, string justification, bool approved)
        {
            // Writes the decision to both flags at once, so an administrator's rejection also
            // clears the superior's approval.
            return Execute("UPDATE Vacations SET approved = @Approved, approvedBySuperior = @Approved, justification = @Justification, updatedAt = @Now WHERE idVacations = @Id",
                new { Approved = approved, Justification = justification, Now = DateTime.Now, Id = G(idVacations) });
        }

        /// <summary>Approves every vacation of the employee in the year.</summary>
        public void approvVacsByAdmin(string idEmployee, int year, bool approved, bool p4)
        {
            // The year is matched on startDate from 1 January up to but not including 1 January of
            // the next year, so a vacation starting in late December belongs only to that year
            // even if it ends in January. No justification is written.
            Execute("UPDATE Vacations SET approved = @Approved, approvedBySuperior = @Approved, updatedAt = @Now WHERE deletedAt IS NULL AND idEmployees = @IdEmployees AND startDate >= @Start AND startDate < @End",
                new { Approved = approved, Now = DateTime.Now, IdEmployees = G(idEmployee), Start = new DateTime(year, 1, 1), End = new DateTime(year + 1, 1, 1) });
        }

        /// <summary>
        /// Soft delete: the row stays and gets deletedAt. Both ids must match, so a vacation id
        /// paired with another employee's id changes nothing.
        /// </summary>
        public int delEmployeeVacations(string idEmployees, string idVacations)
        {
            // There is no deletedAt IS NULL test, so deleting an already deleted vacation again
            // replaces its timestamp.
            return Execute("UPDATE Vacations SET deletedAt = @Now WHERE idVacations = @Id AND idEmployees = @IdEmployees", new { Now = DateTime.Now, Id = G(idVacations), IdEmployees = G(idEmployees) });
        }

        /// <summary>
        /// Same soft delete as delEmployeeVacations, also recording why the vacation was removed.
        /// </summary>
        public int deleteEmployeeVacationsWithJustification(string idEmployee, string idVacations, string justification)
        {
            return Execute("UPDATE Vacations SET deletedAt = @Now, justification = @Justification WHERE idVacations = @Id AND idEmployees = @IdEmployees",
                new { Now = DateTime.Now, Justification = justification, Id = G(idVacations), IdEmployees = G(idEmployee) });
        }

        /// <summary>The employee's vacations; onlyApproved leaves out the ones not approved.</summary>
        public DataTable getEmployeeVacations(string idEmployee, bool onlyApproved)
        {
            // VacationSelect ends with a space, so the appended conditions can begin directly with
            // AND. onlyApproved tests the administrator flag, not approvedBySuperior.
            return GetDataTable(VacationSelect + "AND v.idEmployees = @IdEmployees" + (onlyApproved ? " AND v.approved = 1" : "") + " ORDER BY v.startDate", new { IdEmployees = G(idEmployee) });
        }

        /// <summary>Vacations of the employees (list) that overlap the interval.</summary>
        public DataTable getEmployeeVacationsByPeriod(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // The employee list goes through InList into the IN clause, and only the dates are
            // parameters. The overlap test is inclusive at both ends: a vacation from the 10th to
            // the 12th matches an interval from the 12th to the 20th, because 10 <= 20 and 12 >=
            // 12.
            return GetDataTable(VacationSelect + "AND v.idEmployees IN (" + InList(idEmployees) + ") AND v.startDate <= @End AND v.endDate >= @Start ORDER BY e.number, v.startDate",
                new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// Same query as getEmployeeVacationsByPeriod under another name.
        /// </summary>
        public DataTable getEmployeeVacationsByPeriodAndListEmployees(string listEmployees, DateTime startDate, DateTime endDate)
        {
            return getEmployeeVacationsByPeriod(listEmployees, startDate, endDate);
        }

        /// <summary>
        /// Like getEmployeeVacationsByPeriod but keeps only administrator-approved vacations and
        /// orders by start date alone, without grouping by employee number.
        /// </summary>
        public DataTable getEmployeeVacationsByPeriodToPrimavera(string idEmployee, DateTime startDate, DateTime endDate)
        {
            return GetDataTable(VacationSelect + "AND v.idEmployees IN (" + InList(idEmployee) + ") AND v.approved = 1 AND v.startDate <= @End AND v.endDate >= @Start ORDER BY v.startDate",
                new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// The employees' (list) vacation days that overlap the interval, a row a day as they are marked, in the columns and order
        /// Meta4 copies: idEmployees, idVacations, startDate, endDate, observations, number, emplName, depName, days, old; then
        /// numberDays. A day is old (of the years before) while the year's days taken before it are fewer than the resume's
        /// older days, once those are approved.
        /// </summary>
        public DataTable GetEmployeeDatePeriodVacations(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Selects one row per vacation, with numberDays read twice, as days and as numberDays,
            // to give the column order callers expect.
            DataTable days = GetDataTable(@"SELECT v.idEmployees, v.idVacations, v.startDate, v.endDate, v.description AS observations, e.number, e.name AS emplName, d.name AS depName, v.numberDays AS days, v.numberDays
                FROM Vacations v
                INNER JOIN Employees e ON e.idEmployees = v.idEmployees
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE v.deletedAt IS NULL AND e.deletedAt IS NULL AND v.idEmployees IN (" + InList(idEmployee) + ") AND v.startDate <= @End AND v.endDate >= @Start ORDER BY e.number, v.startDate",
                new { Start = startDate, End = endDate });
            // SetOrdinal(9) places old right after days, pushing numberDays to the last position.
            days.Columns.Add("old", typeof(bool)).SetOrdinal(9);
            // Rows are grouped by employee and by the year of their startDate, so a vacation that
            // starts before the interval's year is judged against the resume of the year it starts
            // in.
            foreach (var year in days.AsEnumerable().GroupBy(day => new { Id = day["idEmployees"].ToString(), Convert.ToDateTime(day["startDate"]).Year }))
            {
                // Only the first resume row of the year is read. With no resume, or with older
                // days not yet approved, older stays 0 and no row can be old.
                DataTable resume = GetEmployeeYearVacationsResume(year.Key.Id, year.Key.Year);
                double older = resume.Rows.Count > 0 && Convert.ToBoolean(resume.Rows[0]["olderApproved"]) ? Convert.ToDouble(resume.Rows[0]["older"]) : 0;
                // These are all of the employee's vacations starting in that year, whatever their
                // approval state, not only the ones inside the requested interval.
                var taken = GetEmployeeAllVacationsYear(year.Key.Id, year.Key.Year).AsEnumerable();
                // Each row adds up the days of that year's vacations that start strictly before it
                // and is old while that sum is below older. With older 5 and vacations of 3, 4 and
                // 2 days in order, the sums are 0, 3 and 7, so the first two are old and the third
                // is not; a vacation starting on the same day is not counted.
                foreach (DataRow day in year)
                    day["old"] = taken.Where(v => Convert.ToDateTime(v["startDate"]) < Convert.ToDateTime(day["startDate"])).Sum(v => Convert.ToDouble(v["numberDays"])) < older;
            }
            // The returned rows come from the first query, each now with old filled in.
            return days;
        }

        /// <summary>
        /// Same query as getEmployeeVacationsByPeriod under another name.
        /// </summary>
        public DataTable GetAllEmployeesVacations(string idsEmployees, DateTime startDate, DateTime endDate)
        {
            return getEmployeeVacationsByPeriod(idsEmployees, startDate, endDate);
        }

        /// <summary>The employee's approved vacation covering the date (or overlapping up to endDate).</summary>
        public DataTable GetEmployeeVacationFromDate(string idEmployee, DateTime date, DateTime endDate = default(DateTime))
        {
            // When endDate is left at its default, the check covers a single day: a vacation
            // matches only if it includes date itself.
            DateTime end = endDate == default(DateTime) ? date : endDate;
            return GetDataTable(VacationSelect + "AND v.idEmployees = @IdEmployees AND v.approved = 1 AND v.startDate <= @End AND v.endDate >= @Start ORDER BY v.startDate",
                new { IdEmployees = G(idEmployee), Start = date, End = end });
        }

        /// <summary>
        /// Unlike GetEmployeeVacationFromDate it ignores approval, so pending and rejected
        /// vacations covering the date are returned too.
        /// </summary>
        public DataTable GetEmployeeVacationFromDateWithNotApproved(string idEmployee, DateTime date)
        {
            return GetDataTable(VacationSelect + "AND v.idEmployees = @IdEmployees AND v.startDate <= @Date AND v.endDate >= @Date ORDER BY v.startDate",
                new { IdEmployees = G(idEmployee), Date = date });
        }

        /// <summary>
        /// Accepts a list through InList. GetEmployeeDatePeriodVacations passes a single id to get
        /// one employee's vacations of the year.
        /// </summary>
        public DataTable GetEmployeeAllVacationsYear(string idEmployees, int year)
        {
            return GetDataTable(VacationSelect + "AND v.idEmployees IN (" + InList(idEmployees) + ") AND v.startDate >= @Start AND v.startDate < @End ORDER BY v.startDate",
                new { Start = new DateTime(year, 1, 1), End = new DateTime(year + 1, 1, 1) });
        }

        /// <summary>The employee's vacations of the year last written before the date (those a save since then left untouched).</summary>
        public DataTable GetEmployeeAllVacationsYearByUpdatedAt(string idEmployee, int year, DateTime date)
        {
            // ISNULL falls back to createdAt for a vacation that was never updated, and the
            // comparison is strict, so one written at exactly date is left out.
            return GetDataTable(VacationSelect + "AND v.idEmployees = @IdEmployees AND v.startDate >= @Start AND v.startDate < @End AND ISNULL(v.updatedAt, v.createdAt) < @Date ORDER BY v.startDate",
                new { IdEmployees = G(idEmployee), Start = new DateTime(year, 1, 1), End = new DateTime(year + 1, 1, 1), Date = date });
        }

        /// <summary>
        /// The month runs from the 1st up to but not including the 1st of the next month. For
        /// March, a vacation from 28 February to 2 March is included because it ends on or after 1
        /// March.
        /// </summary>
        public DataTable GetEmployeeAllMonthVacations(string idEmployee, int year, int month, bool onlyApproved)
        {
            // A month outside 1 to 12 makes this DateTime constructor throw.
            DateTime start = new DateTime(year, month, 1);
            return GetDataTable(VacationSelect + "AND v.idEmployees = @IdEmployees AND v.startDate < @End AND v.endDate >= @Start" + (onlyApproved ? " AND v.approved = 1" : "") + " ORDER BY v.startDate",
                new { IdEmployees = G(idEmployee), Start = start, End = start.AddMonths(1) });
        }

        /// <summary>Vacations of the department's employees in the year.</summary>
        public DataTable GetAllVacationsYearByDepartment(int year, string idDepartment)
        {
            // Filters on the employee's department, not on the department named in the vacation
            // row, and places each vacation by the year of its startDate.
            return GetDataTable(VacationSelect + "AND e.idDepartment = @IdDepartment AND v.startDate >= @Start AND v.startDate < @End ORDER BY e.number, v.startDate",
                new { IdDepartment = G(idDepartment), Start = new DateTime(year, 1, 1), End = new DateTime(year + 1, 1, 1) });
        }

        /// <summary>Employees of the department with vacations overlapping the interval.</summary>
        public DataTable GetVacationsByDepartment(string idDepartment, DateTime startDate, DateTime endDate)
        {
            // Built without VacationSelect and with no approval test, so any non-deleted vacation
            // overlapping the interval counts, and DISTINCT returns each employee once.
            return GetDataTable(@"SELECT DISTINCT v.idEmployees FROM Vacations v INNER JOIN Employees e ON e.idEmployees = v.idEmployees
                WHERE v.deletedAt IS NULL AND e.deletedAt IS NULL AND e.idDepartment = @IdDepartment AND v.startDate <= @End AND v.endDate >= @Start",
                new { IdDepartment = G(idDepartment), Start = startDate, End = endDate });
        }

        /// <summary>Employees (the user sees) on approved vacation on the date.</summary>
        public DataTable GetEmployeesOnVacationsFromDate(DateTime date, string idUsers)
        {
            // The fragment from UserEmployeesCondition for alias e is inserted as SQL, and IdUsers
            // and IdRolesAdmin are supplied here alongside it.
            return GetDataTable(VacationSelect + "AND v.approved = 1 AND v.startDate <= @Date AND v.endDate >= @Date AND " + UserEmployeesCondition("e") + " ORDER BY e.number",
                new { Date = date, IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
        }

        /// <summary>Vacations of the employees (list) still waiting for the administrator.</summary>
        public DataTable GetVacationsToApproveAdmin(string idEmployees)
        {
            // approved = 0 picks vacations the administrator has not approved, whatever
            // approvedBySuperior holds; rows whose approved is NULL do not match.
            return GetDataTable(VacationSelect + "AND v.idEmployees IN (" + InList(idEmployees) + ") AND v.approved = 0 ORDER BY e.number, v.startDate");
        }

        /// <summary>
        /// Same as GetVacationsToApproveAdmin but limited to vacations that include the given date.
        /// </summary>
        public DataTable GetVacationsToApproveAdminByDate(string idEmployees, DateTime date)
        {
            return GetDataTable(VacationSelect + "AND v.idEmployees IN (" + InList(idEmployees) + ") AND v.approved = 0 AND v.startDate <= @Date AND v.endDate >= @Date ORDER BY e.number, v.startDate",
                new { Date = date });
        }

        public DataTable GetVacationsType(string idProfile)
        {
            // Returns every vacation type sorted by description, with no condition on the row.
            return GetDataTable("SELECT * FROM VacationsType ORDER BY vacationsDescription");
        }

        public DataTable GetAllVacationsConfiguration()
        {
            // Non-deleted configuration rows ordered by firstYear.
            return GetDataTable("SELECT * FROM VacationsConfiguration WHERE deletedAt IS NULL ORDER BY firstYear");
        }

        public DataTable GetEmployeesNotAllowVacations(string idEmployee)
        {
            // Non-deleted periods stored for the employee in EmployeesNotAllowVacations, ordered
            // by their start date.
            return GetDataTable("SELECT * FROM EmployeesNotAllowVacations WHERE deletedAt IS NULL AND idEmployees = @IdEmployees ORDER BY startDate", new { IdEmployees = G(idEmployee) });
        }

        #region Vacations resume

        /// <summary>The employee's vacation totals of the year (total, used, older).</summary>
        public DataTable GetEmployeeYearVacationsResume(string idEmployee, int year)
        {
            // Zero rows means the employee has no resume for that year; callers such as
            // GetEmployeeDatePeriodVacations read only the first row when there are any.
            return GetDataTable("SELECT * FROM VacationsResume WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND year = @Year", new { IdEmployee = G(idEmployee), Year = year });
        }

        /// <summary>
        /// Same query as GetEmployeeYearVacationsResume under another name.
        /// </summary>
        public DataTable GetEmployeeVacationsResumeYear(string idEmployee, int year)
        {
            return GetEmployeeYearVacationsResume(idEmployee, year);
        }

        /// <summary>Older (last year's) vacation days of the employee waiting for approval.</summary>
        public DataTable GetOlderVacationsToApprove(string idEmployee, int year)
        {
            // Only resumes with older days above zero and olderApproved still 0 are returned.
            // Setting olderApproved through UpdateVacationsResumeOlderApproved removes the row
            // from this list and lets GetEmployeeDatePeriodVacations begin counting those days.
            return GetDataTable(@"SELECT vr.*, e.name, e.idEmployees FROM VacationsResume vr INNER JOIN Employees e ON e.idEmployees = vr.idEmployee
                WHERE vr.deletedAt IS NULL AND vr.idEmployee = @IdEmployee AND vr.year = @Year AND vr.older > 0 AND vr.olderApproved = 0",
                new { IdEmployee = G(idEmployee), Year = year });
        }

        public void AddVacationsResume(string idEmployee, int year, double total, int used, double older, string code, string notes, bool olderApproved)
        {
            // used comes in as an int and is stored as a double, manualyClassified always starts
            // at 0, and null code or notes become empty strings.
            Execute(@"INSERT INTO VacationsResume (idVacationsResume, idEmployee, year, total, used, older, olderApproved, code, notes, manualyClassified, createdAt)
                VALUES (@Id, @IdEmployee, @Year, @Total, @Used, @Older, @OlderApproved, @Code, @Notes, 0, @Now)",
                new { Id = Guid.NewGuid(), IdEmployee = G(idEmployee), Year = year, Total = total, Used = (double)used, Older = older, OlderApproved = olderApproved, Code = code ?? "", Notes = notes ?? "", Now = DateTime.Now });
        }

        public void UpdateVacationsResume(string idVacationsResume, string idEmployee, int year, double total, double used, double older, string code, string notes)
        {
            // olderApproved is not part of this update; it changes only through
            // UpdateVacationsResumeOlderApproved.
            Execute("UPDATE VacationsResume SET idEmployee = @IdEmployee, year = @Year, total = @Total, used = @Used, older = @Older, code = @Code, notes = @Notes, updatedAt = @Now WHERE idVacationsResume = @Id",
                new { IdEmployee = G(idEmployee), Year = year, Total = total, Used = used, Older = older, Code = code ?? "", Notes = notes ?? "", Now = DateTime.Now, Id = G(idVacationsResume) });
        }

        public void UpdateVacationsResumeOlderApproved(string idVacationsResume, bool approved)
        {
            Execute("UPDATE VacationsResume SET olderApproved = @Approved, updatedAt = @Now WHERE idVacationsResume = @Id", new { Approved = approved, Now = DateTime.Now, Id = G(idVacationsResume) });
        }

        #endregion

        #region Absences counted in vacations

        /// <summary>Month -1 (as the vacation resume asks) is the whole year.</summary>
        private DataTable AbsencesOfMonthWhere(string idEmployee, int year, int month, string reasonCondition)
        {
            // Any month below 1 counts as the whole year, starting at 1 January; a month above 12
            // makes the constructor throw.
            DateTime start = new DateTime(year, month < 1 ? 1 : month, 1);
            // reasonCondition is pasted into the SQL as text, and the three callers below each
            // pass a fixed string. The range has the same shape as the month query: for the whole
            // year it is 1 January up to but not including the next 1 January.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees = @IdEmployees AND a.startDate < @End AND a.endDate >= @Start AND " + reasonCondition + " ORDER BY a.startDate",
                new { IdEmployees = G(idEmployee), Start = start, End = month < 1 ? start.AddYears(1) : start.AddMonths(1) });
        }

        /// <summary>The employee's absences of the month whose reason discounts from vacations.</summary>
        public DataTable GetEmployeeAbsencesDiscountVacations(string idEmployee, int year, int month)
        {
            // Selects absences whose reason has discountFromVacations set.
            return AbsencesOfMonthWhere(idEmployee, year, month, "r.discountFromVacations = 1");
        }

        public DataTable GetEmployeeAbsencesDiscountVacationsNextYear(string idEmployee, int year, int month)
        {
            // Same range as GetEmployeeAbsencesDiscountVacations but selects reasons flagged
            // discountFromVacationsNextYear.
            return AbsencesOfMonthWhere(idEmployee, year, month, "r.discountFromVacationsNextYear = 1");
        }

        public DataTable GetEmployeeAbsencesShowInVacations(string idEmployee, int year, int month)
        {
            // Selects absences whose reason has showInVacations set, over the same month or
            // whole-year range.
            return AbsencesOfMonthWhere(idEmployee, year, month, "r.showInVacations = 1");
        }

        #endregion
    }
}
