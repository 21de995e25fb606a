/*
 * Soft-deletes rows in many tables by stamping deletedAt with the current time instead of removing
 * them, and in one method moves employees to a fixed department instead. Each method builds one
 * FROM/WHERE tail, then wraps it twice: once as an UPDATE that sets the columns, and once as a
 * SELECT over the same rows. Both statements go to GenericRepository.UpdateDeleteCustom together
 * with the table name and key column, and its bool becomes the method's result. Every filter
 * includes deletedAt IS NULL, so rows already marked keep their first timestamp and a repeat call
 * matches nothing new. All values are written into the SQL text as literals, with dates formatted
 * yyyy-MM-dd HH:mm:ss and read under SET DATEFORMAT ymd.
 */
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataLayer
{
    public partial class DataLayerDtos
    {

        /// <summary>
        /// Marks the given employees' absences inside the date range whose reason belongs to the
        /// system-fault reason set and that carry no comment. Absences with any non-empty comment
        /// are left alone.
        /// </summary>
        public bool DeleteAllEmployeesSystemFaultsDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // A null or empty list returns true without touching the database, because there are
            // no rows to mark. Building the query anyway would produce "IN ()", which SQL Server
            // rejects as a syntax error.
            if(idEmployeesList == null || !idEmployeesList.Any())
            {
                return true;
            }

            // The shared tail ends in a semicolon, so anything appended after it becomes a
            // separate statement. The INNER JOIN drops absences whose reason has no row in
            // Reasons. BETWEEN includes both ends, so a process time exactly equal to endDate is
            // still marked.
            var query = $@"
                FROM Absences as a
                INNER JOIN Reasons as r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL 
                    AND a.idEmployees in ({idEmployeesList.ListGuidToStringSql()})
                    AND r.idReasons in ({SharedUtils.GetQuerySystemFault()})
                    AND (a.comments IS NULL OR a.comments = '')
                    AND a.dateOfProccess BETWEEN '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' and '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}';";


            // SET DATEFORMAT ymd makes SQL Server read the yyyy-MM-dd literals as year-month-day
            // whatever the session language is. The deletedAt value is the application's current
            // time turned into text, not the server's clock.
            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE a
                SET a.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            // The SELECT reuses the exact tail of the UPDATE, so both describe the same rows. This
            // holds only while those rows still have deletedAt NULL, because the UPDATE itself
            // makes them fail that filter.
            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT a.*
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idAbsences", "Absences", query3);
        }

        /// <summary>
        /// Marks the extra-hours rows of the given employees that fall in the range. The range is
        /// tested on dateOfProccess and falls back to date only when dateOfProccess is NULL.
        /// </summary>
        public bool DeleteExtraHoursFromEmployeeOnPeriodDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // Same empty-list guard as the absences method: true with no query, avoiding an empty
            // IN list.
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return true;
            }

            // Worked case: if a row has dateOfProccess outside the range but date inside it, it is
            // kept, since the fallback applies only to NULL process dates. If a row has
            // dateOfProccess NULL and date inside the range, it is marked.
            var query = $@"
                WHERE deletedAt IS NULL 
                    AND idEmployees in ({idEmployeesList.ListGuidToStringSql()})
                    AND (dateOfProccess BETWEEN '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' OR (dateOfProccess IS NULL AND date BETWEEN '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}'));";


            // Here SET DATEFORMAT and UPDATE share one line without a separator. The UPDATE
            // targets ExtraHours directly rather than an alias, because the tail has no FROM
            // clause.
            var query2 = $@"
                SET DATEFORMAT ymd UPDATE ExtraHours SET deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}' 
                {query}";

            // The tail holds only a WHERE clause, so the SELECT has to supply its own FROM
            // ExtraHours, unlike the alias-based methods.
            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT * 
                FROM ExtraHours
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idExtraHours", "ExtraHours", query3);
        }

        /// <summary>
        /// Marks the given employees' exceptions dated within the range. Besides deletedAt, it also
        /// sets ignored to '1', so marked rows carry both flags.
        /// </summary>
        public bool DeleteExceptionsDto(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            // Empty or null list returns true with no query, for the same reason as the methods
            // above.
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return true;
            }

            // The employee column here is idEmployee (singular), unlike idEmployees in the
            // absences and extra-hours tables. The range is tested only on date.
            var query = $@"
                WHERE deletedAt IS NULL 
                    AND idEmployee IN ({idEmployeesList.ListGuidToStringSql()}) 
                    AND date BETWEEN '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}';";


            // Exceptions is bracketed in the UPDATE, while the SELECT below uses the bare name.
            // Both address the same table.
            var query2 = $@"
                SET DATEFORMAT ymd UPDATE [Exceptions] SET ignored = '1', deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}' 
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT * 
                FROM Exceptions
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idExceptions", "Exceptions", query3);
        }

        /// <summary>
        /// Marks every active function-to-role link for one role. No guard is needed because the
        /// Guid parameter always has a value.
        /// </summary>
        public bool DeleteFunctionRoleDtoByRole(Guid idRoles)
        {
            var query = $@"
                FROM FunctionsRoles as fr
                WHERE fr.deletedAt IS NULL 
                    AND fr.idRoles = '{idRoles}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE fr
                SET fr.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT fr.*
                {query}";


            // The key column name and table passed here must match the aliased table in the tail,
            // since the same pair is handed over together with the SELECT.
            return GenericRepository.UpdateDeleteCustom(query2, "idFunctionsRoles", "FunctionsRoles", query3);
        }

        /// <summary>
        /// Moves every active employee of the given department to the fixed department id written
        /// into the UPDATE, and refreshes updatedAt. Employees are not marked deleted.
        /// </summary>
        public bool SetDefaultDepartmentToEmployees(Guid idDepartment)
        {
            // The filter leaves deletedAt untouched, so the SELECT and UPDATE keep matching these
            // employees only until idDepartment is changed.
            var query = $@"
                FROM Employees as e
                WHERE e.deletedAt IS NULL 
                    AND e.idDepartment = '{idDepartment}';";

            // After this UPDATE, the moved employees no longer satisfy e.idDepartment =
            // idDepartment, so a second call for the same department finds nothing.
            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE e
                SET e.updatedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}',
                    e.idDepartment = '623e6c22-5f51-469d-851e-818b95d5bf33'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT e.*
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idEmployees", "Employees", query3);
        }

        /// <summary>
        /// Marks user-to-department links by user, by department, or by both together, depending on
        /// which ids are given.
        /// </summary>
        public bool DeleteUserDepartment(Guid? idUsers, Guid? idDepartment)
        {
            // With both ids null, the filter would be only deletedAt IS NULL and every active row
            // in UsersDepartment would be marked. The method returns false instead.
            if (idUsers == null && idDepartment == null)
                return false;

            // Each non-null id appends one AND clause. For example, only idUsers given yields
            // "ud.deletedAt IS NULL AND ud.idUsers = '…'", which marks all of that user's
            // department links.
            string filter = "ud.deletedAt IS NULL";
            if (idUsers != null)
                filter += $" AND ud.idUsers = '{idUsers.Value}'";
            if (idDepartment != null)
                filter += $" AND ud.idDepartment = '{idDepartment.Value}'";

            // The leading spaces in these fragments keep the keywords apart when the strings are
            // joined.
            var query = $" FROM UsersDepartment as ud WHERE {filter};";
            var updateQuery = $" SET DATEFORMAT ymd; UPDATE ud SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}' {query}";
            var selectQuery = $" SET DATEFORMAT ymd; SELECT ud.* {query}";

            return GenericRepository.UpdateDeleteCustom(updateQuery, "idUsersDepartment", "UsersDepartment", selectQuery);
        }

        /// <summary>
        /// Same optional-pair filter as DeleteUserDepartment, applied to UsersDevices. The device
        /// id is matched against the idDevices column.
        /// </summary>
        public bool DeleteUserDevice(Guid? idUsers, Guid? idDevice)
        {
            // Both ids null returns false, which prevents an unfiltered mark of the whole table.
            if (idUsers == null && idDevice == null)
                return false;

            string filter = "ud.deletedAt IS NULL";
            if (idUsers != null)
                filter += $" AND ud.idUsers = '{idUsers.Value}'";
            if (idDevice != null)
                filter += $" AND ud.idDevices = '{idDevice.Value}'";

            var query = $" FROM UsersDevices as ud WHERE {filter};";
            // No space is put between the timestamp literal and the tail. The tail's own leading
            // space keeps the SQL valid.
            var updateQuery = $" SET DATEFORMAT ymd; UPDATE ud SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'{query}";
            var selectQuery = $" SET DATEFORMAT ymd; SELECT ud.*{query}";

            return GenericRepository.UpdateDeleteCustom(updateQuery, "idUsersDevices", "UsersDevices", selectQuery);
        }

        /// <summary>
        /// Same optional-pair pattern for GroupsEmployees, matching by employee, by group, or by
        /// both.
        /// </summary>
        public bool DeleteGroupEmployee(Guid? idEmployees, Guid? idGroups)
        {
            // Returns false when neither id is given, for the same reason as the other
            // optional-pair methods.
            if (idEmployees == null && idGroups == null)
                return false;

            string filter = "ud.deletedAt IS NULL";
            if (idEmployees != null)
                filter += $" AND ud.idEmployees = '{idEmployees.Value}'";
            if (idGroups != null)
                filter += $" AND ud.idGroups = '{idGroups.Value}'";

            var query = $" FROM GroupsEmployees as ud WHERE {filter};";
            var updateQuery = $" SET DATEFORMAT ymd; UPDATE ud SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'{query}";
            var selectQuery = $" SET DATEFORMAT ymd; SELECT ud.*{query}";

            return GenericRepository.UpdateDeleteCustom(updateQuery, "idGroupsEmployees", "GroupsEmployees", selectQuery);
        }

        /// <summary>
        /// Same optional-pair pattern for UsersReasons, matching by user, by reason, or by both.
        /// </summary>
        public bool DeleteUserReason(Guid? idUsers, Guid? idReasons)
        {
            // Neither id given returns false rather than marking every active UsersReasons row.
            if (idUsers == null && idReasons == null)
                return false;

            string filter = "ud.deletedAt IS NULL";
            if (idUsers != null)
                filter += $" AND ud.idUsers = '{idUsers.Value}'";
            if (idReasons != null)
                filter += $" AND ud.idReasons = '{idReasons.Value}'";

            var query = $" FROM UsersReasons as ud WHERE {filter};";
            var updateQuery = $" SET DATEFORMAT ymd; UPDATE ud SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'{query}";
            var selectQuery = $" SET DATEFORMAT ymd; SELECT ud.*{query}";

            return GenericRepository.UpdateDeleteCustom(updateQuery, "idUsersReasons", "UsersReasons", selectQuery);
        }

        /// <summary>
        /// Same optional-pair pattern for UsersScales. The scale id is compared with the
        /// id_ScalesServices column, and the key column passed on is id.
        /// </summary>
        public bool DeleteUserScale(Guid? idUsers, Guid? idScale)
        {
            // Returns false when both ids are null, keeping the filter from collapsing to
            // deletedAt IS NULL alone.
            if (idUsers == null && idScale == null)
                return false;

            string filter = "ud.deletedAt IS NULL";
            if (idUsers != null)
                filter += $" AND ud.idUsers = '{idUsers.Value}'";
            if (idScale != null)
                filter += $" AND ud.id_ScalesServices = '{idScale.Value}'";

            var query = $" FROM UsersScales as ud WHERE {filter};";
            var updateQuery = $" SET DATEFORMAT ymd; UPDATE ud SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'{query}";
            var selectQuery = $" SET DATEFORMAT ymd; SELECT ud.*{query}";

            return GenericRepository.UpdateDeleteCustom(updateQuery, "id", "UsersScales", selectQuery);
        }

        /// <summary>
        /// Same optional-pair pattern for UsersSectors, matching by user, by sector, or by both.
        /// </summary>
        public bool DeleteUserSector(Guid? idUsers, Guid? idSectors)
        {
            // Both ids null returns false, preventing a table-wide mark.
            if (idUsers == null && idSectors == null)
                return false;

            string filter = "ud.deletedAt IS NULL";
            if (idUsers != null)
                filter += $" AND ud.idUsers = '{idUsers.Value}'";
            if (idSectors != null)
                filter += $" AND ud.idSectors = '{idSectors.Value}'";

            var query = $" FROM UsersSectors as ud WHERE {filter};";
            var updateQuery = $" SET DATEFORMAT ymd; UPDATE ud SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'{query}";
            var selectQuery = $" SET DATEFORMAT ymd; SELECT ud.*{query}";

            return GenericRepository.UpdateDeleteCustom(updateQuery, "idUsersSectors", "UsersSectors", selectQuery);
        }

        /// <summary>
        /// Marks every active break that belongs to one schedule.
        /// </summary>
        public bool DeleteScheduleBreakDtoBySchedule(Guid idSchedules)
        {
            var query = $@"
                FROM Breaks as b
                WHERE b.deletedAt IS NULL 
                    AND b.idSchedules = '{idSchedules}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE b
                SET b.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT b.*
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idBreaks", "Breaks", query3);
        }

        /// <summary>
        /// Marks every active schedule-to-department link for one schedule, whatever its
        /// department.
        /// </summary>
        public bool DeleteScheduleDepartmentDtoBySchedule(Guid idSchedules)
        {
            var query = $@"
                FROM SchedulesDepartments as b
                WHERE b.deletedAt IS NULL 
                    AND b.idSchedules = '{idSchedules}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE b
                SET b.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT b.*
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idSchedulesDepartments", "SchedulesDepartments", query3);
        }

        /// <summary>
        /// Narrows the previous method to a single department, so the other departments' links to
        /// the same schedule stay active.
        /// </summary>
        public bool DeleteScheduleDepartmentDtoByScheduleAndDepartment(Guid idSchedules, Guid idDepartment)
        {
            var query = $@"
                FROM SchedulesDepartments as b
                WHERE b.deletedAt IS NULL 
                    AND b.idSchedules = '{idSchedules}' AND idDepartment = '{idDepartment}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE b
                SET b.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT b.*
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "idSchedulesDepartments", "SchedulesDepartments", query3);
        }

        /// <summary>
        /// Marks every active geofence row of one zone. The key column passed on is id.
        /// </summary>
        public bool DeleteZoneGeofenceByZone(Guid idZones)
        {
            var query = $@"
                FROM ZonesGeofences as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idZones = '{idZones}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";


            return GenericRepository.UpdateDeleteCustom(query2, "id", "ZonesGeofences", query3);
        }

        /// <summary>
        /// Marks every active employee link to one RFID card. If that step succeeds, it then calls
        /// DeleteRfidCardDto for the card itself.
        /// </summary>
        public bool DeleteEmployeeRfidCardByRfidCard(Guid idRfidCards)
        {
            var query = $@"
                FROM EmployeesRfidCards as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idRfidCards = '{idRfidCards}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            // The card is handled only after its links report success. If UpdateDeleteCustom
            // returns false, the card is not touched and the method returns false.
            if (GenericRepository.UpdateDeleteCustom(query2, "idEmployeesRfidCards", "EmployeesRfidCards", query3))
            {
                // The method returns true here whatever DeleteRfidCardDto returns, so its result
                // does not reach the caller.
                DeleteRfidCardDto(idRfidCards);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks every active picture row of one employee. This table's column is idEmployee,
        /// singular.
        /// </summary>
        public bool DeleteEmployeePictureByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM EmployeesPicture as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployee = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idEmployeesPictures", "EmployeesPicture", query3);

        }

        /// <summary>
        /// Marks every active fingerprint row of one employee, matched on idEmployees.
        /// </summary>
        public bool DeleteEmployeeFingerPrintByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM EmployeesFingerPrint as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployees = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idEmployeesFingerPrint", "EmployeesFingerPrint", query3);

        }

        /// <summary>
        /// Marks every active face row of one employee.
        /// </summary>
        public bool DeleteEmployeeFaceByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM EmployeesFace as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployees = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idEmployeesFace", "EmployeesFace", query3);

        }

        /// <summary>
        /// Marks every active bio-photo row of one employee.
        /// </summary>
        public bool DeleteEmployeeBioPhotoByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM EmployeesBioPhoto as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployees = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idEmployeesBioPhoto", "EmployeesBioPhoto", query3);

        }

        /// <summary>
        /// Marks every active visible-light face row of one employee.
        /// </summary>
        public bool DeleteEmployeeFaceVisibleLightPhotoByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM EmployeesFaceVisibleLight as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployees = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idEmployeesFaceVisibleLight", "EmployeesFaceVisibleLight", query3);

        }

        /// <summary>
        /// Marks every active palm row of one employee.
        /// </summary>
        public bool DeletePalmByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM Palm as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployees = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idPalm", "Palm", query3);

        }

        /// <summary>
        /// Marks every active hours-package row of one employee, matched on idEmployee.
        /// </summary>
        public bool DeleteHourPackageByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM HoursPackage as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployee = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idHoursPackage", "HoursPackage", query3);

        }

        /// <summary>
        /// Marks every active hours-package summary row of one employee.
        /// </summary>
        public bool DeleteHourPackageResumeByEmployee(Guid idEmployee)
        {
            var query = $@"
                FROM HoursPackageResume as ud
                WHERE ud.deletedAt IS NULL 
                    AND ud.idEmployee = '{idEmployee}';";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idHoursPackageResume", "HoursPackageResume", query3);

        }

        /// <summary>
        /// Marks an employee's schedules for one time zone whose interval overlaps
        /// startDate..endDate.
        /// </summary>
        public bool DeleteTimeZoneEmployeeScheduleByEmployeeAndTimeZone(Guid idEmployee, Guid idTimeZones, DateTime startDate, DateTime endDate)
        {
            // A row matches if it lies inside the range, or if it contains startDate, or if it
            // contains endDate. Example with range day 5 to day 10: a row for days 1–20 contains
            // day 5 and is marked; a row for days 3–7 also contains day 5; a row for days 12–15
            // meets none of the three tests and is kept.
            var query = $@"
                FROM TimeZonesEmployeesSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idEmployees = '{idEmployee}' AND ud.idTimeZones = '{idTimeZones}'  
                AND ( (ud.startDate >= '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND ud.endDate <= '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}')
                    OR
                    ('{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                );";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idTimeZonesEmployeesSchedules", "TimeZonesEmployeesSchedules", query3);
        }

        /// <summary>
        /// Same overlap rule as the employee version, applied to a group's schedules for one time
        /// zone.
        /// </summary>
        public bool DeleteTimeZoneGroupScheduleByGroupAndTimeZones(Guid idGroups, Guid idTimeZones, DateTime startDate, DateTime endDate)
        {
            // The three overlap tests are written out again here. If one copy changes, the copies
            // in the sibling methods stay as they were.
            var query = $@"
                FROM TimeZonesGroupsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idGroups = '{idGroups}' AND ud.idTimeZones = '{idTimeZones}'  
                AND ( (ud.startDate >= '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND ud.endDate <= '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}')
                    OR
                    ('{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                );";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idTimeZonesGroupsSchedules", "TimeZonesGroupsSchedules", query3);
        }

        /// <summary>
        /// Same overlap rule, applied to a visitor's schedules for one time zone.
        /// </summary>
        public bool DeleteTimeZoneVisitorScheduleByVisitorAndTimeZone(Guid idVisitors, Guid idTimeZones, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                FROM TimeZonesVisitorsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idVisitors = '{idVisitors}' AND ud.idTimeZones = '{idTimeZones}'  
                AND ( (ud.startDate >= '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND ud.endDate <= '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}')
                    OR
                    ('{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                );";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idTimeZonesVisitorsSchedules", "TimeZonesVisitorsSchedules", query3);
        }

        /// <summary>
        /// Marks an employee's schedules on one device that overlap the range, using the same
        /// three-way test. A positive doorsInbio narrows the match to the doors listed by
        /// GetDoorsInbioToQuery.
        /// </summary>
        public bool DeleteTimeZoneEmployeeScheduleByEmployeeAndDevice(Guid idEmployee, Guid idDevices, DateTime startDate, DateTime endDate, int doorsInbio)
        {
            string extraWhere = "";

            // Zero or a negative value leaves extraWhere empty, so schedules for every door of the
            // device are marked.
            if(doorsInbio > 0)
            {
                extraWhere = $"AND doorsInBio in ({doorsInbio.GetDoorsInbioToQuery()})";
            }

            // extraWhere is placed after the closing parenthesis of the OR group, so the door
            // filter applies to all three overlap tests, not only the last one.
            var query = $@"
                FROM TimeZonesEmployeesSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idEmployees = '{idEmployee}' AND ud.idDevices = '{idDevices}'  
                AND ( (ud.startDate >= '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND ud.endDate <= '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}')
                    OR
                    ('{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                ) {extraWhere};";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idTimeZonesEmployeesSchedules", "TimeZonesEmployeesSchedules", query3);
        }

        /// <summary>
        /// Same as the employee-and-device method, applied to a group's schedules on one device.
        /// doorsInbio works the same way: above zero it filters by door, otherwise all doors match.
        /// </summary>
        public bool DeleteTimeZoneGroupScheduleByGroupAndDevice(Guid idGroups, Guid idDevices, DateTime startDate, DateTime endDate, int doorsInbio)
        {
            string extraWhere = "";

            if (doorsInbio > 0)
            {
                extraWhere = $"AND doorsInBio in ({doorsInbio.GetDoorsInbioToQuery()})";
            }

            // As in the employee version, the door clause sits outside the OR group and sits
            // before the final semicolon, so it stays inside the WHERE that both the UPDATE and
            // SELECT share.
            var query = $@"
                FROM TimeZonesGroupsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idGroups = '{idGroups}' AND ud.idDevices = '{idDevices}'  
                AND ( (ud.startDate >= '{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' AND ud.endDate <= '{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}')
                    OR
                    ('{startDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{endDate.DateTimeToString("yyyy-MM-dd HH:mm:ss")}' BETWEEN ud.startDate AND ud.endDate)
                ) {extraWhere};";

            var query2 = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false)}'
                {query}";

            var query3 = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {query}";

            return GenericRepository.UpdateDeleteCustom(query2, "idTimeZonesGroupsSchedules", "TimeZonesGroupsSchedules", query3);
        }
    }
}
