/*
 * Reads time-tracking data for a set of employees and a date range by building SQL text and
 * running it through GenericRepository, returning lists of DTOs. The range methods return an empty
 * list without querying when the employee list is null or empty. The schedule method is the most
 * involved. It loads profile assignments through GetEmployeeProfileListDto, then builds one SELECT
 * per employee with one column per day, joins month schedule tables for each month segment, unions
 * the SELECTs, and turns each row into a date-to-Guid map. The absence methods split each row into
 * an absence and its reason.
 */
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace DataLayer
{
    public partial class DataLayerDtos
    {
        #region Properties declaration
        #endregion
        #region Methods

        #region DML

        /// <summary>
        /// Produces one EmployeeProfileSchedulesDto per returned employee row, whose Schedule holds
        /// an entry for every day from startDate to endDate inclusive. The entry is the value of
        /// that day's column in the month schedule of the profile covering the day, or Guid.Empty
        /// when there is no profile or no value.
        /// </summary>
        public List<EmployeeProfileSchedulesDto> GetEmployeeProfileSchedulesListDto(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            // No SQL is built or run for a null or empty list.
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeProfileSchedulesDto>();
            }

            // 1. Obtener todos los perfiles para el rango de fechas solicitado
            // Usamos un método interno (o repositorio) para traer la data cruda de EmployeeProfile
            var profilesDto = GetEmployeeProfileListDto(idEmployeesList, startDate, endDate);

            // Holds one SELECT per employee. They are later joined with UNION ALL into a single
            // query.
            var finalResult = new List<string>();
            foreach (var id in idEmployeesList)
            {
                var fields = new List<string>();
                var joins = new List<string>();
                // Numbers each month segment's pair of joins, so pms1/ms1, pms2/ms2 and so on stay
                // distinct within one employee's SELECT.
                int alias = 1;

                var day = startDate;
                // Every pass advances day, either in the inner loop or in the else branch, so each
                // date in the range yields exactly one column.
                while (day <= endDate)
                {
                    // Takes the first profile row for this employee whose DataInit..DataEnd covers
                    // the day. The rows are ordered by employee and dataInit, so the
                    // earliest-starting covering profile wins.
                    var profileAssigned = profilesDto.AsEnumerable().FirstOrDefault(row =>
                        row.IdEmployee == id && day >= row.DataInit && day <= row.DataEnd
                    );

                    if (profileAssigned != null)
                    {
                        var profileId = profileAssigned.IdProfile;
                        var profileValidUntil = profileAssigned.DataEnd;

                        // Rango máximo: fin de mes actual o fin del request
                        var tempEndDate = new DateTime(day.Year, day.Month, 1).AddMonths(1).Add(day.TimeOfDay);
                        // Ends the segment on the last day of the current month, keeping the day's
                        // time of day, unless endDate comes sooner. For a day on the 15th of a
                        // month with endDate two months later, tempEndDate is the 1st of the next
                        // month and monthRangeEnd is the month's last day. With endDate on the
                        // 20th, monthRangeEnd is the 20th. The segment always contains at least
                        // the current day, because day is no later than endDate and DataEnd here.
                        var monthRangeEnd = tempEndDate <= endDate ? tempEndDate.AddDays(-1) : endDate;

                        // Ajustar fecha tope si profile.DataEnd es antes
                        if (monthRangeEnd > profileValidUntil)
                            monthRangeEnd = profileValidUntil;

                        // Generar JOIN dinámico solo por mes
                        joins.Add(
                            $@"
            LEFT JOIN ProfileMonthSchedules pms{alias} ON pms{alias}.idProfile = '{profileId}' AND pms{alias}.deletedAt IS NULL AND pms{alias}.year = {day.Year} AND pms{alias}.month = {day.Month}
            LEFT JOIN MonthSchedules ms{alias} ON ms{alias}.idMonthSchedules = pms{alias}.idMonthSchedules"
                        );

                        // Generar columnas para todos los días del mes/rango
                        while (day <= monthRangeEnd)
                        {
                            // Reads column day{N} of this segment's month schedule row and names
                            // the result by ISO date, so the parsing loop can recover the date
                            // from the column name.
                            var part = $"ms{alias}.day{day.Day} as [{day:yyyy-MM-dd}]";
                            fields.Add(part);
                            day = day.AddDays(1);
                        }

                        // A profile change inside a month starts a new segment for the same year
                        // and month. It gets a fresh alias and its own join pair.
                        alias++;
                    }
                    else
                    {
                        // Days without a profile get a constant Guid.Empty column of the same
                        // name. This keeps every employee's SELECT at the same column count and
                        // names, which UNION ALL needs.
                        var part = $"'{Guid.Empty}' as [{day:yyyy-MM-dd}]";
                        fields.Add(part);
                        day = day.AddDays(1);
                    }
                }

                // Only employees that are not deleted and are enabled return a row. The result can
                // therefore hold fewer items than idEmployeesList.
                var fieldsQuery = string.Join(", ", fields);
                finalResult.Add(
                    $@"
            SELECT e.idEmployees, 
                e.number, 
                e.name, 
                {fieldsQuery}
            FROM Employees e
                {string.Join(Environment.NewLine, joins)}
            WHERE e.deletedAt IS NULL 
                AND e.enable = 1
                AND e.idEmployees = '{id}'"
                );
            }

            var selectCustom = string.Join(" UNION ALL ", finalResult);
            var query =
                @"SET DATEFORMAT ymd;
                " + selectCustom;

            // Rows come back as dynamic objects. The fixed columns are read by name, and the day
            // columns are read through the dictionary view below.
            var result = GenericRepository.QueryCustom<dynamic>(query);
            var finalList = new List<EmployeeProfileSchedulesDto>();

            foreach (var row in result)
            {
                var item = new EmployeeProfileSchedulesDto
                {
                    IdEmployees = Guid.Parse(row.idEmployees.ToString()),
                    Number = int.Parse(row.number.ToString()),
                    Name = row.name.ToString(),
                };

                // Enumerates every column of the row. Only names that parse as a date are day
                // columns, so idEmployees, number and name are skipped.
                foreach (var kvp in (IDictionary<string, object>)row)
                {
                    if (DateTime.TryParse(kvp.Key, out var date))
                    {
                        // Si no es null, intentamos parsearlo a Guid
                        if (
                            kvp.Value != null
                            && !string.IsNullOrEmpty(kvp.Value.ToString())
                            && Guid.TryParse(kvp.Value.ToString(), out Guid guid)
                        )
                        {
                            // A LEFT JOIN that found no month schedule yields null here. That
                            // case, an empty string, or any non-Guid value falls to the Guid.Empty
                            // branch.
                            item.Schedule[date] = guid;
                        }
                        else
                        {
                            item.Schedule[date] = Guid.Empty; // Guid.Empty si no es un Guid válido
                        }
                    }
                }

                finalList.Add(item);
            }

            return finalList;
        }

        /// <summary>
        /// Returns every active assignment with an active profile that overlaps the range even
        /// partly: it starts on or before endDate and ends on or after startDate. The ordering by
        /// employee then dataInit is what the lookup in GetEmployeeProfileSchedulesListDto relies
        /// on.
        /// </summary>
        public List<EmployeeProfileDto> GetEmployeeProfileListDto(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<EmployeeProfileDto>();
            }

            var sql =
                $@"
                SELECT ep.*
                FROM EmployeeProfile ep
                JOIN Profile p ON ep.idProfile = p.idProfile
                WHERE ep.deletedAt IS NULL AND p.deletedAt IS NULL 
                    AND ep.idEmployee in ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) 
                    AND ep.dataInit <= '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                    AND ep.dataEnd >= '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY ep.idEmployee, ep.dataInit";

            var employeeProfileLists = GenericRepository.QueryCustom<EmployeeProfileDto>(sql);
            return employeeProfileLists.ToList();
        }

        /// <summary>
        /// Returns changes with status 1 whose date lies between startDate and endDate, both ends
        /// inclusive, ordered by employee and date.
        /// </summary>
        public List<ScheduleChangeDto> GetScheduleChangeListDto(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<ScheduleChangeDto>();
            }

            var sql =
                $@"
                SELECT sc.*
                FROM SchedulesChanges sc
                WHERE sc.deletedAt IS NULL AND sc.status = 1
                    AND sc.idEmployee in ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) 
                    AND sc.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                ORDER BY sc.idEmployee, sc.date";

            var schedulesChanges = GenericRepository.QueryCustom<ScheduleChangeDto>(sql);
            return schedulesChanges.ToList();
        }

        /// <summary>
        /// Matches a request when either target employee is in the list, and both status and
        /// statusSuperior are 1. Ordering uses only idEmployeesTarget1, so a request matched
        /// through target 2 sorts by its first target.
        /// </summary>
        public List<ScheduleChangeRequestDto> GetScheduleChangeRequestListDto(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<ScheduleChangeRequestDto>();
            }

            // Built once because the same list text fills both IN clauses.
            var idEmployeesListStr = SharedUtils.ListGuidToStringSql(idEmployeesList);
            var sql =
                $@"
                SELECT sc.*
                FROM SchedulesChangesRequests sc
                WHERE sc.deletedAt IS NULL AND sc.status = 1 AND sc.statusSuperior = 1
                    AND (sc.idEmployeesTarget1 in ({idEmployeesListStr}) OR sc.idEmployeesTarget2 in ({idEmployeesListStr}))
                    AND sc.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}' 
                ORDER BY sc.idEmployeesTarget1, sc.date";

            var schedulesChangesRequests = GenericRepository.QueryCustom<ScheduleChangeRequestDto>(
                sql
            );
            return schedulesChangesRequests.ToList();
        }

        /// <summary>
        /// Returns scale rows for the employees with a date inside the inclusive range, grouped by
        /// employee and ordered by date.
        /// </summary>
        public List<ScaleDto> GetScaleListDto(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<ScaleDto>();
            }

            var sql =
                $@"SET DATEFORMAT ymd
                SELECT s.*
                FROM Scale s
                WHERE s.deletedAt IS NULL
                    AND s.idEmployees in ({SharedUtils.ListGuidToStringSql(idEmployeesList)}) 
                    AND s.date BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                ORDER BY s.idEmployees, s.date ";

            var scaleList = GenericRepository.QueryCustom<ScaleDto>(sql);
            return scaleList.ToList();
        }

        /// <summary>
        /// Takes a single schedule id, so there is no empty-list guard. The breaks come back in
        /// exitHour order.
        /// </summary>
        public List<BreakDto> GetBreakListDtoBySchedule(Guid idSchedules)
        {
            var query =
                $@"
                SET DATEFORMAT ymd
                SELECT b.*
                FROM Breaks b
                WHERE b.deletedAt IS NULL 
                  AND b.idSchedules = '{idSchedules}'
                ORDER BY b.exitHour";

            var scheduleBreaks = GenericRepository.QueryCustom<BreakDto>(query);
            return scheduleBreaks.ToList();
        }

        /// <summary>
        /// Returns absences approved at both levels, together with their reason. An absence is
        /// included when its start date, end date or process date falls inside the inclusive range.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonListDto(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<AbsenceWithReasonDto>();
            }

            // The empty Split1 column marks the boundary. Columns before it map to AbsenceDto, and
            // the columns from it onward map to ReasonDto.
            var sql =
                $@"
                SET DATEFORMAT ymd;
                SELECT a.*, '' AS Split1, r.*
                FROM Absences a
                JOIN Reasons r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL
                    AND a.approved = 1 
                    AND a.approvedBySuperior = 1
                    AND a.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND (
                        a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR a.dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    )
                ORDER BY a.idEmployees, a.startDate";

            var absences = GenericRepository.QueryMultipleObjects(
                query: sql,
                types: new[] { typeof(AbsenceDto), typeof(ReasonDto) },
                map: objects =>
                {
                    // The positions in objects follow the order of the types array, with the
                    // absence first and the reason second.
                    var absence = (AbsenceDto)objects[0];
                    var reason = (ReasonDto)objects[1];

                    return new AbsenceWithReasonDto { Absence = absence, Reason = reason };
                },
                splitOn: "Split1"
            );

            return absences.ToList();
        }

        /// <summary>
        /// Same window and mapping as GetAbsencesWithReasonListDto, but keeps absences where either
        /// approval flag is 0.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonListDtoNotApproved(
            List<Guid> idEmployeesList,
            DateTime startDate,
            DateTime endDate
        )
        {
            if (idEmployeesList == null || !idEmployeesList.Any())
            {
                return new List<AbsenceWithReasonDto>();
            }

            var sql =
                $@"
                SET DATEFORMAT ymd;
                SELECT a.*, '' AS Split1, r.*
                FROM Absences a
                JOIN Reasons r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL
                    AND (a.approved = 0 OR a.approvedBySuperior = 0)
                    AND a.idEmployees IN ({SharedUtils.ListGuidToStringSql(idEmployeesList)})
                    AND (
                        a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                        OR a.dateOfProccess BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                    )
                ORDER BY a.idEmployees, a.startDate";

            var absences = GenericRepository.QueryMultipleObjects(
                query: sql,
                types: new[] { typeof(AbsenceDto), typeof(ReasonDto) },
                map: objects =>
                {
                    var absence = (AbsenceDto)objects[0];
                    var reason = (ReasonDto)objects[1];

                    return new AbsenceWithReasonDto { Absence = absence, Reason = reason };
                },
                splitOn: "Split1"
            );

            return absences.ToList();
        }

        /// <summary>
        /// Returns the reasons linked to the user, where both the reason and the link are not
        /// deleted, ordered by reason name.
        /// </summary>
        public List<ReasonDto> GetReasonListDtoByUser(Guid idUsers)
        {
            var query =
                $@"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM Reasons AS r
                JOIN UsersReasons AS ur ON r.idReasons = ur.idReasons
                WHERE r.deletedAt IS NULL AND ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'
                ORDER BY r.name";
            var reasons = GenericRepository.QueryCustom<ReasonDto>(query);
            return reasons.ToList();
        }

        /// <summary>
        /// Returns the devices linked to the user, where both the device and the link are not
        /// deleted, ordered by device name.
        /// </summary>
        public List<DeviceDto> GetDeviceListDtoByUser(Guid idUsers)
        {
            var query =
                $@"
                SET DATEFORMAT ymd;
                SELECT d.*
                FROM Devices AS d
                JOIN UsersDevices AS ud ON d.idDevices = ud.idDevices
                WHERE d.deletedAt IS NULL AND ud.deletedAt IS NULL AND ud.idUsers = '{idUsers}'
                ORDER BY d.name";
            var devices = GenericRepository.QueryCustom<DeviceDto>(query);
            return devices.ToList();
        }

        /// <summary>
        /// Returns the raw link rows without joining Reasons. A link stays listed as long as the
        /// link itself is not deleted.
        /// </summary>
        public List<UserReasonDto> GetUserReasonListDtoByUser(Guid idUsers)
        {
            var query =
                $@"
                SET DATEFORMAT ymd;
                SELECT ur.*
                FROM UsersReasons AS ur 
                WHERE ur.deletedAt IS NULL AND ur.idUsers = '{idUsers}'";
            var usersReasons = GenericRepository.QueryCustom<UserReasonDto>(query);
            return usersReasons.ToList();
        }
        #endregion
        #endregion
    }
}
