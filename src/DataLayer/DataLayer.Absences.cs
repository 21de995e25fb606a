/*
 * Absence reads share one SELECT made of AbsenceColumns and AbsenceFrom, and each read appends its
 * own conditions, starting with "AND", after a WHERE that already hides soft-deleted absences and
 * employees. Employee and reason lists are written into the SQL through InList, while dates and
 * single ids are passed as parameters, ids converted through G. Interval reads use the overlap
 * test startDate <= End and endDate >= Start. Removals set deletedAt instead of deleting rows, and
 * updates stamp updatedAt with DateTime.Now. Exceptions and contingent balances follow the same
 * pattern of parameterised GetDataTable, Scalar and Execute calls.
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
        /// <summary>An absence with its employee (number, name), department (depName) and reason (reasonName, code, colors, rules).</summary>
        private const string AbsenceSelect = AbsenceColumns + AbsenceFrom;
        /// <summary>
        /// Several columns appear under more than one alias (reason as idReason and idReasons, the
        /// employee name three times), so a row can be read by any of those names. Because Reasons
        /// is LEFT JOINed, an absence with no matching reason gets null for every r column except
        /// discountFromExpectedHours, which ISNULL turns into 0.
        /// </summary>
        private const string AbsenceColumns = @"SELECT a.*, a.reason AS idReason, a.reason AS idReasons, a.idEmployees AS idEmployee, e.number, e.name, e.name AS emplName, e.name AS nameEmployee, e.notes, e.numberProfessionalSituation, e.rhEmployeeNumber, d.name AS depName, d.code AS departmentCode,
                    r.name AS reasonName, r.name AS nameReason, r.code, r.code AS codeReason, r.abbreviation, r.backColor, r.textColor, r.countAbsenteeism, r.countAsPresence, r.exportedInDays, r.discountFromVacations, ISNULL(r.discountFromExpectedHours, 0) AS discountFromExpectedHours";
        /// <summary>
        /// The INNER JOIN drops absences whose employee row is missing, while the LEFT JOINs keep
        /// absences without a department or reason. The text ends inside the WHERE with a trailing
        /// space, so any appended fragment must begin with "AND".
        /// </summary>
        private const string AbsenceFrom = @"
                FROM Absences a
                INNER JOIN Employees e ON e.idEmployees = a.idEmployees
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN Reasons r ON r.idReasons = a.reason
                WHERE a.deletedAt IS NULL AND e.deletedAt IS NULL ";

        /// <summary>
        /// Returns an empty table when the absence or its employee is soft-deleted.
        /// </summary>
        public DataTable GetAbsence(string idAbsences)
        {
            return GetDataTable(AbsenceSelect + "AND a.idAbsences = @Id", new { Id = G(idAbsences) });
        }

        /// <summary>Approved absences of the employees (list) that overlap the interval.</summary>
        public DataTable GetEmployeeDatePeriodAbsences(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // The overlap test is inclusive at both ends: an absence ending exactly at Start still
            // matches, because endDate >= Start holds when the two are equal.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployee) + ") AND a.approved = 1 AND a.startDate <= @End AND a.endDate >= @Start ORDER BY e.number, a.startDate",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Absences of the employees (list) that overlap the interval; onlyApproved leaves out pending ones.</summary>
        public DataTable GetEmployeeDatePeriodAbsencesAll(string idEmployee, DateTime startDate, DateTime endDate, bool onlyApproved)
        {
            // The approval filter is appended only when onlyApproved is true; otherwise rows of
            // every approval state come back.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployee) + ") AND a.startDate <= @End AND a.endDate >= @Start" + (onlyApproved ? " AND a.approved = 1" : "") + " ORDER BY e.number, a.startDate",
                new { Start = startDate, End = endDate });
        }

        public DataTable GetEmployeeDatePeriodAbsencesAbsenteeism(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Since r is LEFT JOINed, an absence without a matching reason has a null
            // countAbsenteeism and fails r.countAbsenteeism = 1, so it is left out.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployee) + ") AND a.approved = 1 AND r.countAbsenteeism = 1 AND a.startDate <= @End AND a.endDate >= @Start ORDER BY e.number, a.startDate",
                new { Start = startDate, End = endDate });
        }

        public DataTable GetEmployeeDatePeriodAbsencesByReason(string idEmployees, DateTime startDate, DateTime endDate, string idReasons)
        {
            // No approval filter is applied, so pending absences of the listed reasons are
            // included too.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployees) + ") AND a.reason IN (" + InList(idReasons) + ") AND a.startDate <= @End AND a.endDate >= @Start ORDER BY e.number, a.startDate",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Absences of the employees (list) with a reason of the list; approvedOnly 1 = approved only.</summary>
        public DataTable GetEmployeesDatePeriodAbsencesByReasons(string selectedEmplList, DateTime startDate, DateTime endDate, string reasonList, int approvedOnly)
        {
            // Only the value 1 adds the approval filter; 0, 2 or -1 all return absences in every
            // approval state.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(selectedEmplList) + ") AND a.reason IN (" + InList(reasonList) + ") AND a.startDate <= @End AND a.endDate >= @Start" +
                (approvedOnly == 1 ? " AND a.approved = 1" : "") + " ORDER BY e.number, a.startDate", new { Start = startDate, End = endDate });
        }

        /// <summary>Absences overlapping the interval, including those that only touch its ends.</summary>
        public DataTable GetEmployeeDatePeriodAbsencesWithInclude(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // Unlike the other list reads, rows are ordered by startDate alone, so absences of
            // different employees are interleaved.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployee) + ") AND a.startDate <= @End AND a.endDate >= @Start ORDER BY a.startDate",
                new { Start = startDate, End = endDate });
        }

        public DataTable GetAllEmployeesAbsences(string idsEmployees, DateTime startDate, DateTime endDate, bool onlyApproved)
        {
            // Delegates unchanged; the list of ids goes straight to InList.
            return GetEmployeeDatePeriodAbsencesAll(idsEmployees, startDate, endDate, onlyApproved);
        }

        public DataTable GetEmployeesAbsencesByList(string listEmployees, DateTime startDate, DateTime endDate, bool onlyApproved)
        {
            // Same delegation as GetAllEmployeesAbsences, under another name.
            return GetEmployeeDatePeriodAbsencesAll(listEmployees, startDate, endDate, onlyApproved);
        }

        /// <summary>Every absence overlapping the interval.</summary>
        public DataTable GetAllAbsencesWDetailsDates(DateTime startDate, DateTime endDate)
        {
            // No employee or approval filter, so pending absences of every employee are returned.
            return GetDataTable(AbsenceSelect + "AND a.startDate <= @End AND a.endDate >= @Start ORDER BY e.number, a.startDate", new { Start = startDate, End = endDate });
        }

        /// <summary>
        /// The employee's absences that overlap the interval; every caller's interval holds date
        /// (a month for EmployeesMonthWorkResume), so date and isento narrow nothing. An end given as
        /// a date (00:00) counts to that day's last second, as the other callers pass it.
        /// </summary>
        public DataTable GetEmployeeAbsencesFromDate(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento, bool onlyApproved, bool p7)
        {
            // Only an end of exactly 00:00 is widened; an end such as 00:00:01 is kept as given,
            // so that day is not extended.
            if (endDate.TimeOfDay == TimeSpan.Zero)
                endDate = endDate.AddDays(1).AddSeconds(-1);
            // A single employee is matched through the @IdEmployees parameter rather than InList,
            // so idEmployee must hold one id, not a list.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees = @IdEmployees AND a.startDate <= @End AND a.endDate >= @Start" + (onlyApproved ? " AND a.approved = 1" : "") + " ORDER BY a.startDate",
                new { IdEmployees = G(idEmployee), Start = startDate, End = endDate });
        }

        public DataTable GetEmployeeAbsencesFromDateWithOptions(string idEmployee, DateTime startDate, DateTime endDate, DateTime date, bool isento, int option)
        {
            // Only option 1 restricts to approved absences; any other value returns every approval
            // state.
            return GetEmployeeAbsencesFromDate(idEmployee, startDate, endDate, date, isento, option == 1, false);
        }

        /// <summary>The system faults without comments that overlap the interval: RemoveFaultToAbsences deletes every row.</summary>
        public DataTable GetEmployeeAbsencesToRemove(string idEmployees, DateTime startDate, DateTime endDate, DateTime date, bool isento)
        {
            // The reason list comes from SharedUtils.GetQuerySystemFault and is written into the
            // IN clause; an absence whose comments are null or empty both count as uncommented.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees = @IdEmployees AND a.startDate <= @End AND a.endDate >= @Start AND a.reason IN (" + SharedUtils.GetQuerySystemFault() + ") AND (a.comments IS NULL OR a.comments = '') ORDER BY a.startDate",
                new { IdEmployees = G(idEmployees), Start = startDate, End = endDate });
        }

        /// <summary>Approved absences of the employees (list) that overlap the interval, with the count of their documents (justificationsCount).</summary>
        public DataTable GetEmployeeAbsencesApprovedByDate(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // AbsenceColumns and AbsenceFrom are joined separately so the subquery column can sit
            // before FROM; the subquery counts only justifications not soft-deleted, giving 0 for
            // an absence with none.
            return GetDataTable(AbsenceColumns + ", (SELECT COUNT(*) FROM AbsencesJustification aj WHERE aj.idAbsences = a.idAbsences AND aj.deletedAt IS NULL) AS justificationsCount" + AbsenceFrom + "AND a.idEmployees IN (" + InList(idEmployee) + ") AND a.approved = 1 AND a.startDate <= @End AND a.endDate >= @Start ORDER BY a.startDate",
                new { Start = startDate, End = endDate });
        }

        public DataTable GetAbsencesToApproveAdmin(string idEmployees)
        {
            // Pending means approved = 0, with no date limit.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployees) + ") AND a.approved = 0 ORDER BY e.number, a.startDate");
        }

        public DataTable GetAbsencesToApproveAdminByDate(string idEmployees, DateTime startDate, DateTime endDate)
        {
            // Same pending filter as GetAbsencesToApproveAdmin, limited by the inclusive overlap
            // test.
            return GetDataTable(AbsenceSelect + "AND a.idEmployees IN (" + InList(idEmployees) + ") AND a.approved = 0 AND a.startDate <= @End AND a.endDate >= @Start ORDER BY e.number, a.startDate",
                new { Start = startDate, End = endDate });
        }

        /// <summary>Employees (the user sees) absent on the date.</summary>
        public DataTable GetEmployeesOnAbsencesFromDate(DateTime date, string idUsers)
        {
            // The date matches when startDate <= date <= endDate, both ends inclusive; the
            // condition built for alias e relies on the IdUsers and IdRolesAdmin parameters passed
            // here.
            return GetDataTable(AbsenceSelect + "AND a.approved = 1 AND a.startDate <= @Date AND a.endDate >= @Date AND " + UserEmployeesCondition("e") + " ORDER BY e.number",
                new { Date = date, IdUsers = G(idUsers), IdRolesAdmin = Oids.idRolesAdmin });
        }

        /// <summary>The superior's approval of an absence (with the justification and the reason); -1 on failure.</summary>
        public int updateAbsencesApproved(string idAbsence, bool approved, string justification, string idReason)
        {
            // Only approvedBySuperior changes, not approved. An empty or null idReason leaves the
            // stored reason as it is, since the reason assignment is then left out of the SQL.
            return Execute("UPDATE Absences SET approvedBySuperior = @Approved, justify = @Justify" + (string.IsNullOrEmpty(idReason) ? "" : ", reason = @Reason") + ", updatedAt = @Now WHERE idAbsences = @Id",
                new { Approved = approved, Justify = justification, Reason = G(idReason), Now = DateTime.Now, Id = G(idAbsence) });
        }

        /// <summary>The administrator's approval of an absence; -1 on failure.</summary>
        public int updateAbsencesApprovedAdmin(string idAbsence, bool approved, string justification, string idReason)
        {
            // Both flags get the same value, so an administrator's rejection also clears any
            // earlier superior approval.
            return Execute("UPDATE Absences SET approved = @Approved, approvedBySuperior = @Approved, justify = @Justify" + (string.IsNullOrEmpty(idReason) ? "" : ", reason = @Reason") + ", updatedAt = @Now WHERE idAbsences = @Id",
                new { Approved = approved, Justify = justification, Reason = G(idReason), Now = DateTime.Now, Id = G(idAbsence) });
        }

        /// <summary>Removes an absence of the employee; -1 on failure.</summary>
        public int delEmployeeAbsences(string idEmployees, string idAbsences)
        {
            // The idEmployees condition means an id belonging to another employee matches no row
            // and nothing is marked deleted.
            return Execute("UPDATE Absences SET deletedAt = @Now WHERE idAbsences = @Id AND idEmployees = @IdEmployees", new { Now = DateTime.Now, Id = G(idAbsences), IdEmployees = G(idEmployees) });
        }

        public int deleteEmployeeAbsencesWithJustification(string idEmployee, string idAbsences, string justification)
        {
            // Marks the absence deleted and stores the justification in justify in the same
            // statement.
            return Execute("UPDATE Absences SET deletedAt = @Now, justify = @Justify WHERE idAbsences = @Id AND idEmployees = @IdEmployees",
                new { Now = DateTime.Now, Justify = justification, Id = G(idAbsences), IdEmployees = G(idEmployee) });
        }

        /// <summary>Links an absence to the employee (the absence keeps the employee's id).</summary>
        public void AddEmployeesAbsences(string idEmployees, string idAbsences)
        {
            // The absence is reassigned by overwriting its idEmployees; there is no deletedAt
            // condition, so a soft-deleted absence is updated as well.
            Execute("UPDATE Absences SET idEmployees = @IdEmployees, updatedAt = @Now WHERE idAbsences = @Id", new { IdEmployees = G(idEmployees), Now = DateTime.Now, Id = G(idAbsences) });
        }

        #region Justifications

        public DataTable getJustificationNameFromDatabase(string idAbsence)
        {
            // Only justifications not soft-deleted are returned.
            return GetDataTable("SELECT * FROM AbsencesJustification WHERE deletedAt IS NULL AND idAbsences = @Id", new { Id = G(idAbsence) });
        }

        public void deleteJustificationFromDatabase(string idAbsencesJustification)
        {
            // Soft delete: the row stays and getJustificationNameFromDatabase stops returning it.
            Execute("UPDATE AbsencesJustification SET deletedAt = @Now WHERE idAbsencesJustification = @Id", new { Now = DateTime.Now, Id = G(idAbsencesJustification) });
        }

        #endregion

        #region Exceptions

        /// <summary>Adds the exception unless the employee's day already has a live one of that type (a recalculation finds it again).</summary>
        public void addException(DateTime date, string idEmployee, string idMoviments, string idExceptionsType, int ignored, string description)
        {
            // The duplicate check compares date for equality, so a value with a different time of
            // day counts as another day's exception; a null scalar is treated as 0.
            if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Exceptions WHERE deletedAt IS NULL AND idEmployee = @IdEmployees AND date = @Date AND idExceptionsType = @IdType",
                new { IdEmployees = G(idEmployee), Date = date, IdType = G(idExceptionsType) }) ?? 0) > 0)
                return;
            // idEmployee and idEmployees receive the same value; idMoviments and the type may be
            // stored as null through GOrNull, and a null description is stored as an empty string.
            Execute(@"INSERT INTO Exceptions (idExceptions, date, idEmployee, idEmployees, idMoviments, idExceptionsType, ignored, description, createdAt)
                VALUES (@Id, @Date, @IdEmployees, @IdEmployees, @IdMoviments, @IdType, @Ignored, @Description, @Now)",
                new { Id = Guid.NewGuid(), Date = date, IdEmployees = G(idEmployee), IdMoviments = GOrNull(idMoviments), IdType = GOrNull(idExceptionsType), Ignored = ignored, Description = description ?? "", Now = DateTime.Now });
        }

        /// <summary>
        /// BETWEEN includes both ends; End is compared as given, so if date values carry a time,
        /// one later on End's day than End itself is left out.
        /// </summary>
        public DataTable GetEmployeeExceptionFromDateInterval(string idEmployee, DateTime startDate, DateTime endDate)
        {
            // ShowExceptions reads the type's id as exceptionType, the description as comments, and the day, month and year of the date
            DataTable dt = GetDataTable(@"SELECT ex.*, ex.idExceptions AS idException, ex.idMoviments AS idMoviment, ex.idExceptionsType AS exceptionType, ex.description AS comments, 0 AS priority, 0 AS trated
                FROM Exceptions ex
                WHERE ex.deletedAt IS NULL AND ex.idEmployee = @IdEmployees AND ex.date BETWEEN @Start AND @End ORDER BY ex.date",
                new { IdEmployees = G(idEmployee), Start = startDate, End = endDate });
            // The columns are added empty and filled row by row below, from each row's date value.
            foreach (string part in new[] { "day", "month", "year" })
                dt.Columns.Add(part, typeof(int));
            foreach (DataRow row in dt.Rows)
            {
                // Each row's date is split into its calendar parts.
                DateTime day = Convert.ToDateTime(row["date"]);
                row["day"] = day.Day;
                row["month"] = day.Month;
                row["year"] = day.Year;
            }
            return dt;
        }

        public DataTable GetAllExceptionType()
        {
            // idExceptionsType is duplicated as idExceptionType so either name can be read.
            return GetDataTable("SELECT *, idExceptionsType AS idExceptionType FROM ExceptionsType WHERE deletedAt IS NULL ORDER BY name");
        }

        #endregion

        #region Contingents

        public DataTable getReasonsContingent(string idReasons)
        {
            // A link whose contingent row is missing still comes back, with a null name.
            return GetDataTable(@"SELECT rc.*, c.name FROM ReasonsContingent rc LEFT JOIN Contingent c ON c.idContingent = rc.idContingent
                WHERE rc.deletedAt IS NULL AND rc.idReasons = @IdReasons", new { IdReasons = G(idReasons) });
        }

        /// <summary>
        /// Every period of the employee is returned, ordered by startDate, not only the one in
        /// force today.
        /// </summary>
        public DataTable getEmployeeContingentValues(string idEmployee)
        {
            // balance and balanceUsed are filled by the dashboard, as text.
            return GetDataTable(@"SELECT ecv.*, c.name, c.daysOrHours, '' AS balance, '' AS balanceUsed FROM EmployeesContingentValues ecv LEFT JOIN Contingent c ON c.idContingent = ecv.idContingent
                WHERE ecv.deletedAt IS NULL AND ecv.idEmployees = @IdEmployees ORDER BY ecv.startDate", new { IdEmployees = G(idEmployee) });
        }

        /// <summary>The employee's contingent balances in force on the date.</summary>
        public DataTable getEmployeeContingentValuesByDate(string idEmployee, DateTime date)
        {
            // A period is in force when startDate <= date <= endDate, both ends inclusive; with
            // overlapping periods several rows can match.
            return GetDataTable(@"SELECT ecv.*, c.name, c.daysOrHours FROM EmployeesContingentValues ecv LEFT JOIN Contingent c ON c.idContingent = ecv.idContingent
                WHERE ecv.deletedAt IS NULL AND ecv.idEmployees = @IdEmployees AND ecv.startDate <= @Date AND ecv.endDate >= @Date", new { IdEmployees = G(idEmployee), Date = date });
        }

        /// <summary>Sets the used days of a days contingent (daysOrHours 1), else its used hours.</summary>
        public void updateEmployeeContingentValues(string idEmployeesContingentValues, double used)
        {
            // The correlated subqueries read the contingent's daysOrHours. With daysOrHours 1 and
            // used 2.5, usedDays becomes 2.5 and usedHours stays as it is; with any other value,
            // or no matching contingent, usedHours becomes 2.5. The value replaces the stored one
            // rather than adding to it.
            Execute(@"UPDATE EmployeesContingentValues SET
                usedDays = CASE WHEN (SELECT c.daysOrHours FROM Contingent c WHERE c.idContingent = EmployeesContingentValues.idContingent) = 1 THEN @Used ELSE usedDays END,
                usedHours = CASE WHEN (SELECT c.daysOrHours FROM Contingent c WHERE c.idContingent = EmployeesContingentValues.idContingent) = 1 THEN usedHours ELSE @Used END,
                updatedAt = @Now WHERE idEmployeesContingentValues = @Id",
                new { Used = used, Now = DateTime.Now, Id = G(idEmployeesContingentValues) });
        }

        #endregion
    }
}
