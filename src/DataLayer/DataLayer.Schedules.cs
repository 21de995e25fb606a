/*
 * Stores and reads the schedule data of the time tracking database through parameterised SQL. The
 * data covers profiles given to employees over date ranges, month plans that keep one schedule id
 * in each of the columns day1 … day31, daily schedules and their breaks, schedule changes and swap
 * requests, schedule sequences with their numbered days, and service scales. Writes go through
 * Execute and reads through GetDataTable, which return DataTables. Every delete here is an UPDATE
 * that sets deletedAt, and most reads keep only rows whose deletedAt IS NULL. The planned schedule
 * of a day is found by walking from the employee to the EmployeeProfile in force on the date, then
 * to the ProfileMonthSchedules row of that year and month, then to its MonthSchedules row, and
 * from the day{n} column to Schedules. Daily schedules themselves are written through ScheduleDto
 * and DataLayerDtos, which SetScheduleFields fills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>0 when the statement ran, -1 when it failed (the callers test == 0 / != 0).</summary>
        private static int ZeroOrFail(int result)
        {
            // Any non-negative result, 0 included, becomes 0, and any negative result becomes -1.
            // For example 3 gives 0, 0 gives 0 and -5 gives -1.
            return result >= 0 ? 0 : -1;
        }

        /// <summary>The day columns of MonthSchedules (day1 … day31) with their parameter names.</summary>
        private static string MonthDaysColumns(string format)
        {
            // The format receives the day number as {0}. "day{0}" gives "day1, day2, …, day31",
            // "@Day{0}" gives "@Day1, …, @Day31" and "day{0} = @Day{0}" gives "day1 = @Day1, …".
            // Every format yields the days in the same order, so an INSERT's column list lines up
            // with its VALUES list. Only the integers 1 to 31 are written into the SQL text.
            return string.Join(", ", Enumerable.Range(1, 31).Select(d => string.Format(format, d)));
        }

        private static Dictionary<string, object> MonthDaysParameters(string[] days)
        {
            var param = new Dictionary<string, object>();
            for (int d = 1; d <= 31; d++)
                param["Day" + d] = GOrNull(days[d - 1]);
            return param;
        }

        /// <summary>
        /// The employee's profile in force on the day joined to its month plan: ms.day{n} is the
        /// schedule of the day (needs @Date, @Year, @Month).
        /// </summary>
        private static string ProfileDayJoins(DateTime day)
        {
            // day.Day chooses which column of the month plan is joined, so a day of month 15 joins
            // ms.day15. Both @Date BETWEEN bounds are inclusive. Every join is INNER, which drops
            // an employee who has no profile in force, no plan for @Year/@Month, or an empty day
            // slot. The fragment uses the alias e, so the caller's FROM must name Employees e. The
            // fragment begins and ends with a space so it can sit between "FROM Employees e" and
            // "WHERE".
            return @" INNER JOIN EmployeeProfile ep ON ep.idEmployee = e.idEmployees AND ep.deletedAt IS NULL AND @Date BETWEEN ep.dataInit AND ep.dataEnd
                INNER JOIN ProfileMonthSchedules pms ON pms.idProfile = ep.idProfile AND pms.deletedAt IS NULL AND pms.year = @Year AND pms.month = @Month
                INNER JOIN MonthSchedules ms ON ms.idMonthSchedules = pms.idMonthSchedules AND ms.deletedAt IS NULL
                INNER JOIN Schedules s ON s.idSchedules = ms.day" + day.Day + " ";
        }

        /// <summary>Gives the profile to the employee for the period; 0 on success, -1 on failure.</summary>
        public int addEmployeeProfile(string idEmployee, string idProfile, DateTime dataInit, DateTime dataEnd)
        {
            // The key is a new Guid and createdAt is the local DateTime.Now. Profiles already in
            // force are left as they are. ChangeEmployeeProfile soft-deletes them, and readers
            // that meet overlapping periods put the latest dataInit first.
            return ZeroOrFail(Execute(@"INSERT INTO EmployeeProfile (idEmployeeProfile, idEmployee, idProfile, dataInit, dataEnd, createdAt)
                VALUES (@Id, @IdEmployee, @IdProfile, @Start, @End, @Now)",
                new { Id = Guid.NewGuid(), IdEmployee = G(idEmployee), IdProfile = G(idProfile), Start = dataInit, End = dataEnd, Now = DateTime.Now }));
        }

        /// <summary>A month plan (one schedule id per day, 1 … 31); its new id, "-1" on failure.</summary>
        public string addMonthSchedules(string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            // The id is created here so it can be returned without reading the row back.
            Guid id = Guid.NewGuid();
            // The 31 day arguments become one array in calendar order for MonthDaysParameters.
            var param = MonthDaysParameters(new[] { day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31 });
            // Id and Now are added to the same dictionary as Day1 … Day31, and their keys do not
            // clash with those names.
            param["Id"] = id;
            param["Now"] = DateTime.Now;
            // Both the column list and the parameter list come from MonthDaysColumns, so dayN
            // always receives @DayN.
            int result = Execute("INSERT INTO MonthSchedules (idMonthSchedules, " + MonthDaysColumns("day{0}") + ", createdAt) VALUES (@Id, " + MonthDaysColumns("@Day{0}") + ", @Now)", param);
            // Only a positive result returns the id. A result of 0 returns "-1" here, whereas
            // ZeroOrFail would count 0 as success.
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>Links a month plan to the profile for the month; 0 on success, -1 on failure.</summary>
        public int addProfileMonthSchedule(int year, int month, string idProfile, string gid_idMonthScheduleDay)
        {
            // There is no check for an existing link of the same profile, year and month. If two
            // links exist, GetProfileIdScheduleAndIdMonthScheduleFromDate looks only at the first
            // row, while the ProfileDayJoins queries return one row per link.
            return ZeroOrFail(Execute(@"INSERT INTO ProfileMonthSchedules (idProfileMonthSchedules, idProfile, year, month, idMonthSchedules, createdAt)
                VALUES (@Id, @IdProfile, @Year, @Month, @IdMonthSchedules, @Now)",
                new { Id = Guid.NewGuid(), IdProfile = G(idProfile), Year = year, Month = month, IdMonthSchedules = G(gid_idMonthScheduleDay), Now = DateTime.Now }));
        }

        /// <summary>Fills a schedule from the arguments in the order the schedule page sets its fields.</summary>
        private static void SetScheduleFields(ScheduleDto schedule, string scheduleName, DateTime workHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isIsento, string color, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscountBreakIfWorkLessThan, bool availableToAllDepartments, bool enabled, bool weeklyComplementaryBreak, bool weeklyRequiredBreak, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            // The parameters follow addSchedules without p11/p12, and UpdateSchedules uses the
            // same order, so a field added here must be added at both call sites.
            schedule.Name = scheduleName;
            // The workHours argument is stored as MinWorkHours.
            schedule.MinWorkHours = workHours;
            schedule.EntryHour = entryHour;
            schedule.ExitHour = exitHour;
            schedule.StartEntryHour = startEntryHour;
            schedule.StopEntryHour = stopEntryHour;
            schedule.StartExitHour = startExitHour;
            schedule.StopExitHour = stopExitHour;
            schedule.Isento = isIsento;
            schedule.Color = color;
            // An empty abbreviation takes the first character of the name. For example, name
            // "Night" with abbreviation "" gives "N". When both are empty, the given abbreviation
            // is stored unchanged.
            schedule.Abbreviation = string.IsNullOrEmpty(abbreviation) && !string.IsNullOrEmpty(scheduleName) ? scheduleName[0].ToString() : abbreviation;
            schedule.TextColor = textColor;
            schedule.IgnoreBreakHours = ignoreBreakHours;
            schedule.WeekSchedule = weekSchedule;
            schedule.MinWeekWorkHours = minWeekWorkHours;
            schedule.HourToChangeDay = hourToChangeDay;
            schedule.StartPreviousDay = startPreviousDay;
            schedule.Code = code;
            schedule.IsentoBreakTime = isentoBreakTime;
            schedule.Fixed1 = fixed1;
            schedule.FixedStart1 = fixedStart1;
            schedule.FixedStop1 = fixedStop1;
            schedule.Fixed2 = fixed2;
            schedule.FixedStart2 = fixedStart2;
            schedule.FixedStop2 = fixedStop2;
            schedule.NotDiscountBreakIfWorkLessThan = notDiscountBreakIfWorkLessThan;
            schedule.AvailableToAllDepartments = availableToAllDepartments;
            schedule.Enabled = enabled;
            schedule.WeeklyComplementaryBreak = weeklyComplementaryBreak;
            schedule.WeeklyRequiredBreak = weeklyRequiredBreak;
            schedule.ToleranceWeekIsento = toleranceWeekIsento;
            schedule.MonthIsento = monthIsento;
            schedule.MinMonthWorkHours = minMonthWorkHours;
            schedule.ToleranceMonthIsento = toleranceMonthIsento;
            schedule.CountAsNightHours = countAsNightHours;
        }

        /// <summary>
        /// A new daily plan, its fields in the schedule page's order (p11/p12 are not kept: the
        /// schedule has no column for them); its new id, "-1" on failure.
        /// </summary>
        public string addSchedules(string scheduleName, DateTime workHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isIsento, string color, int p11, int p12, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscountBreakIfWorkLessThan, bool availableToAllDepartments, bool enabled, bool weeklyComplementaryBreak, bool weeklyRequiredBreak, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            // Any exception while building or saving the DTO is logged and turned into "-1", so
            // the caller never sees it thrown.
            try
            {
                ScheduleDto schedule = new ScheduleDto();
                SetScheduleFields(schedule, scheduleName, workHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isIsento, color, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscountBreakIfWorkLessThan, availableToAllDepartments, enabled, weeklyComplementaryBreak, weeklyRequiredBreak, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours);
                // A new DataLayerDtos is made for each call, using both connection strings. The id
                // returned is schedule.IdSchedules as it stands after AddScheduleDto reports true.
                return new DataLayerDtos(ConnectionString, CloudConnectionString).AddScheduleDto(schedule) ? schedule.IdSchedules.ToString() : "-1";
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return "-1";
            }
        }

        /// <summary>Adds a break (leaves at exitHour, back at entryHour) to the schedule.</summary>
        public void addSchedulesBreaks(string idSchedule, string breakType, DateTime duration, DateTime exitHour, DateTime entryHour, DateTime startExitHour, DateTime stopExitHour, DateTime startEntryHour, DateTime stopEntryHour, bool proccessTimeAndMovs, bool countToRemoveLunchHour)
        {
            // The break id is made first because the link row in SchedulesBreaks needs it.
            Guid idBreak = Guid.NewGuid();
            // The link row is inserted only when the Breaks insert returns a positive count. The
            // two inserts are separate statements, and the method returns nothing, so neither
            // result reaches the caller. The Breaks row also carries idSchedules itself, and
            // getSchedulesBreaks reads it through that column.
            if (Execute(@"INSERT INTO Breaks (idBreaks, idSchedules, breakType, duration, exitHour, entryHour, startExitHour, stopExitHour, startEntryHour, stopEntryHour, proccessTimeAndMovs, countToRemoveLunchHour, createdAt)
                VALUES (@Id, @IdSchedules, @BreakType, @Duration, @ExitHour, @EntryHour, @StartExitHour, @StopExitHour, @StartEntryHour, @StopEntryHour, @Proccess, @CountToRemove, @Now)",
                new { Id = idBreak, IdSchedules = G(idSchedule), BreakType = G(breakType), Duration = duration, ExitHour = exitHour, EntryHour = entryHour, StartExitHour = startExitHour, StopExitHour = stopExitHour, StartEntryHour = startEntryHour, StopEntryHour = stopEntryHour, Proccess = proccessTimeAndMovs, CountToRemove = countToRemoveLunchHour, Now = DateTime.Now }) > 0)
                Execute("INSERT INTO SchedulesBreaks (idSchedulesBreaks, idSchedules, idBreaks, createdAt) VALUES (@Id, @IdSchedules, @IdBreaks, @Now)",
                    new { Id = Guid.NewGuid(), IdSchedules = G(idSchedule), IdBreaks = idBreak, Now = DateTime.Now });
        }

        /// <summary>The employee's schedule of a day changed from oldIdSchedule to newIdSchedule; its id, "-1" on failure.</summary>
        public string addSchedulesChanges(DateTime selectedDate, string selectedIdEmp, string newIdSchedule, string oldIdSchedule, string comments, int confirmed)
        {
            Guid id = Guid.NewGuid();
            // The date is stored without its time, and is also split into day, month and year
            // columns. A null comment is stored as "". The confirmed argument goes into status,
            // which GetSchedulesChanges reads as 0 pending, 1 approved and 2 refused.
            int result = Execute(@"INSERT INTO SchedulesChanges (idSchedulesChange, date, idEmployee, idScheduleAfter, idScheduleBefore, comments, day, month, year, status, createdAt)
                VALUES (@Id, @Date, @IdEmployee, @After, @Before, @Comments, @Day, @Month, @Year, @Status, @Now)",
                new { Id = id, Date = selectedDate.Date, IdEmployee = G(selectedIdEmp), After = G(newIdSchedule), Before = G(oldIdSchedule), Comments = comments ?? "", Day = selectedDate.Day, Month = selectedDate.Month, Year = selectedDate.Year, Status = confirmed, Now = DateTime.Now });
            // Only a positive result returns the new id. Otherwise the result is "-1".
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>An employee's request to swap the schedules of two employees on a day; -1 on failure.</summary>
        public int AddSchedulesChangesRequest(string idEmployees, string idEmployee1, string idEmployee2, string idScheduleBefore, string idScheduleAfter, DateTime date, int requiresValidation, int requiresValidation8)
        {
            // The arguments map to the columns as follows: idEmployees to the requester,
            // idEmployee1 and idEmployee2 to the two targets, idScheduleBefore and idScheduleAfter
            // to the first and second target's schedules, requiresValidation to status and
            // requiresValidation8 to statusSuperior. The date is stored without its time.
            return ZeroOrFail(Execute(@"INSERT INTO SchedulesChangesRequests (id, idEmployeesRequest, idEmployeesTarget1, idEmployeesTarget2, idSchedulesEmployee1, idSchedulesEmployee2, date, status, statusSuperior, createdAt)
                VALUES (@Id, @IdRequest, @Target1, @Target2, @Schedule1, @Schedule2, @Date, @Status, @StatusSuperior, @Now)",
                new { Id = Guid.NewGuid(), IdRequest = G(idEmployees), Target1 = G(idEmployee1), Target2 = G(idEmployee2), Schedule1 = G(idScheduleBefore), Schedule2 = G(idScheduleAfter), Date = date.Date, Status = requiresValidation, StatusSuperior = requiresValidation8, Now = DateTime.Now }));
        }

        /// <summary>A new sequence of schedules; its id, "-1" on failure.</summary>
        public string AddScheduleSequence(string code, string name, int numberDays, bool enable)
        {
            Guid id = Guid.NewGuid();
            // numberDays and enable are stored exactly as given. Nothing here creates the
            // SSElement rows for the days; AddSSElement adds them one at a time.
            int result = Execute("INSERT INTO ScheduleSequence (idScheduleSequence, code, name, numberDays, enable, createdAt) VALUES (@Id, @Code, @Name, @NumberDays, @Enable, @Now)",
                new { Id = id, Code = code, Name = name, NumberDays = numberDays, Enable = enable, Now = DateTime.Now });
            // Only a positive result returns the id. A result of 0 or a failure returns "-1".
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>Day id2 of the sequence idSchedule has the schedule idScheduleAux; the element's id, "-1" on failure.</summary>
        public string AddSSElement(string idSchedule, int id2, string idScheduleAux)
        {
            Guid id = Guid.NewGuid();
            // The idSchedule argument fills idScheduleSequence, idScheduleAux fills idSchedule and
            // id2 fills number. GetAllSSElementFromScheduleSequence orders a sequence's days by
            // that number.
            int result = Execute("INSERT INTO SSElement (idSsElement, idScheduleSequence, idSchedule, number, createdAt) VALUES (@Id, @IdSequence, @IdSchedule, @Number, @Now)",
                new { Id = id, IdSequence = G(idSchedule), IdSchedule = G(idScheduleAux), Number = id2, Now = DateTime.Now });
            return result > 0 ? id.ToString() : "-1";
        }

        /// <summary>Ends the employee's current profiles, before a new one is given; -1 on failure.</summary>
        public int ChangeEmployeeProfile(string idEmployee, string idProfile)
        {
            // Every live EmployeeProfile row of the employee gets deletedAt, whatever its dates,
            // including past periods. After this, GetEmployeeProfile returns "-1" for every date
            // until addEmployeeProfile adds a period.
            return ZeroOrFail(Execute("UPDATE EmployeeProfile SET deletedAt = @Now WHERE deletedAt IS NULL AND idEmployee = @IdEmployee",
                new { Now = DateTime.Now, IdEmployee = G(idEmployee) }));
        }

        /// <summary>Removes the employee's service scales of the day; 0 on success, -1 on failure.</summary>
        public int DelAllScalesFromEmployeeDate(string idEmp, DateTime day)
        {
            // The range is half-open, from midnight of the day up to but not including the next
            // midnight. A Scale row stamped at any time of that day is caught, and no row of the
            // next day is.
            return ZeroOrFail(Execute("UPDATE Scale SET deletedAt = @Now WHERE deletedAt IS NULL AND idEmployees = @IdEmployees AND date >= @Start AND date < @End",
                new { Now = DateTime.Now, IdEmployees = G(idEmp), Start = day.Date, End = day.Date.AddDays(1) }));
        }

        public void DelBreak(string idBreak)
        {
            // Only the Breaks row is marked. Its SchedulesBreaks link stays as it is. With no
            // deletedAt IS NULL test, deleting the same break again moves its timestamp.
            Execute("UPDATE Breaks SET deletedAt = @Now WHERE idBreaks = @Id", new { Now = DateTime.Now, Id = G(idBreak) });
        }

        /// <summary>Rows deleted, -1 on failure.</summary>
        public int deleteService(string idCloudService)
        {
            // The raw Execute result is returned, not passed through ZeroOrFail, so the caller
            // receives the count itself or a negative value.
            return Execute("UPDATE CloudServices SET deletedAt = @Now WHERE idCloudServices = @Id", new { Now = DateTime.Now, Id = G(idCloudService) });
        }

        /// <summary>Deletes the service scale with its users' links; 0 on success, -1 on failure.</summary>
        public int DelScalesServices(object keyValue)
        {
            // One parameter object serves both updates, so the scale and its user links carry the
            // same deletedAt. Convert.ToString accepts a key of any type.
            var param = new { Now = DateTime.Now, Id = G(Convert.ToString(keyValue)) };
            int result = Execute("UPDATE ScalesServices SET deletedAt = @Now WHERE id_ScalesServices = @Id", param);
            // The user links are marked only when the first update did not fail. The result of the
            // links update is not reported.
            if (result >= 0)
                Execute("UPDATE UsersScales SET deletedAt = @Now WHERE deletedAt IS NULL AND id_ScalesServices = @Id", param);
            return ZeroOrFail(result);
        }

        public void DelSchedulesBreaks(string idSchedule)
        {
            // Only the links are marked. getSchedulesBreaks reads Breaks by its own idSchedules
            // column, so this update alone does not change what it returns.
            Execute("UPDATE SchedulesBreaks SET deletedAt = @Now WHERE deletedAt IS NULL AND idSchedules = @Id", new { Now = DateTime.Now, Id = G(idSchedule) });
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int DelSchedulesChanges(string sessionIdSchedulesChange)
        {
            return ZeroOrFail(Execute("UPDATE SchedulesChanges SET deletedAt = @Now WHERE idSchedulesChange = @Id", new { Now = DateTime.Now, Id = G(sessionIdSchedulesChange) }));
        }

        /// <summary>Deletes the sequence and its elements; 0 on success, -1 on failure.</summary>
        public int DelScheduleSequence(string rowAdded)
        {
            var param = new { Now = DateTime.Now, Id = G(rowAdded) };
            // The sequence and its elements share one parameter object, and so one timestamp.
            int result = Execute("UPDATE ScheduleSequence SET deletedAt = @Now WHERE idScheduleSequence = @Id", param);
            // The elements are marked only when the sequence update did not fail. The result of
            // their update is not part of the return value.
            if (result >= 0)
                Execute("UPDATE SSElement SET deletedAt = @Now WHERE deletedAt IS NULL AND idScheduleSequence = @Id", param);
            return ZeroOrFail(result);
        }

        public void DelSSElement(string idSSE)
        {
            // No deletedAt IS NULL test, so deleting the same element again moves its timestamp.
            Execute("UPDATE SSElement SET deletedAt = @Now WHERE idSsElement = @Id", new { Now = DateTime.Now, Id = G(idSSE) });
        }

        /// <summary>The enabled employees the user may see that have the profile on the date.</summary>
        public DataTable GetAllProfileEmployees(string idProfile, string idUsers, DateTime data)
        {
            // UserEmployeesCondition("e") adds a SQL condition on the Employees alias. The
            // parameter object carries IdUsers and IdRolesAdmin for it. Both profile dates are
            // inclusive, and the rows are ordered by employee number.
            return GetDataTable(@"SELECT e.idEmployees, e.number, e.name
                FROM EmployeeProfile ep INNER JOIN Employees e ON e.idEmployees = ep.idEmployee
                WHERE ep.deletedAt IS NULL AND e.deletedAt IS NULL AND e.enable = 1 AND ep.idProfile = @IdProfile AND @Date BETWEEN ep.dataInit AND ep.dataEnd
                AND " + UserEmployeesCondition("e") + " ORDER BY e.number",
                new { IdProfile = G(idProfile), Date = data, IdUsers = G(idUsers), IdRolesAdmin = time.track.logic.Oids.idRolesAdmin });
        }

        public DataTable GetAllscalesServices()
        {
            return GetDataTable("SELECT * FROM ScalesServices WHERE deletedAt IS NULL ORDER BY name");
        }

        /// <summary>The sequences, in the column order ApplySequentialScales copies them by position.</summary>
        public DataTable GetAllScheduleSequence()
        {
            // The rows are ordered by code. Keep the five columns in this order, because a
            // positional copy reads them by index.
            return GetDataTable("SELECT idScheduleSequence, code, name, numberDays, enable FROM ScheduleSequence WHERE deletedAt IS NULL ORDER BY code");
        }

        /// <summary>The cloud services (name, daysToRepeat, active, repeat, repeatTime …).</summary>
        public DataTable getAllService()
        {
            return GetDataTable("SELECT * FROM CloudServices WHERE deletedAt IS NULL ORDER BY name");
        }

        /// <summary>The days of a sequence (number, idSchedule), in order.</summary>
        public DataTable GetAllSSElementFromScheduleSequence(string idSelectedSS)
        {
            // The alias gives callers the column name idSSElement. Ordering by number puts the
            // sequence's days in their numbered order.
            return GetDataTable("SELECT idSsElement AS idSSElement, idScheduleSequence, idSchedule, number FROM SSElement WHERE deletedAt IS NULL AND idScheduleSequence = @Id ORDER BY number",
                new { Id = G(idSelectedSS) });
        }

        /// <summary>Per profile, the schedule its month plan gives the date (idProfile, idSchedule, isento).</summary>
        public DataTable GetDateIdSchedules(DateTime date)
        {
            // date.Day is used twice, as the selected column and in the join, so a date whose Day
            // is 7 reads ms.day7. The INNER join drops profiles whose slot for that day holds no
            // schedule. One row is returned for each live profile link of the year and month.
            return GetDataTable(@"SELECT pms.idProfile, ms.day" + date.Day + @" AS idSchedule, s.isento, s.entryHour, s.exitHour
                FROM ProfileMonthSchedules pms
                INNER JOIN MonthSchedules ms ON ms.idMonthSchedules = pms.idMonthSchedules AND ms.deletedAt IS NULL
                INNER JOIN Schedules s ON s.idSchedules = ms.day" + date.Day + @"
                WHERE pms.deletedAt IS NULL AND pms.year = @Year AND pms.month = @Month",
                new { Year = date.Year, Month = date.Month });
        }

        /// <summary>Every profile period of the employee, for the SAP export.</summary>
        public DataTable GetEmployeeAllProfilesSAP(string idEmployee)
        {
            // Periods come oldest first. Profile and employee rows are joined without a deletedAt
            // test of their own.
            return GetDataTable(@"SELECT e.number, e.rhEmployeeNumber, e.name, p.code, p.name AS profile, ep.dataInit, ep.dataEnd
                FROM EmployeeProfile ep
                INNER JOIN Employees e ON e.idEmployees = ep.idEmployee
                INNER JOIN Profile p ON p.idProfile = ep.idProfile
                WHERE ep.deletedAt IS NULL AND ep.idEmployee = @IdEmployee ORDER BY ep.dataInit", new { IdEmployee = G(idEmployee) });
        }

        /// <summary>The id of the employee's profile in force on the date, "-1" when none (as the callers test).</summary>
        public string GetEmployeeProfile(string idEmployee, DateTime date)
        {
            // When several periods cover the date, ORDER BY dataInit DESC makes the one that
            // started last the first row.
            DataTable dt = GetDataTable("SELECT idProfile FROM EmployeeProfile WHERE deletedAt IS NULL AND idEmployee = @IdEmployee AND @Date BETWEEN dataInit AND dataEnd ORDER BY dataInit DESC",
                new { IdEmployee = G(idEmployee), Date = date });
            // Only the first row is read. With no row, the result is "-1".
            return dt.Rows.Count > 0 ? dt.Rows[0]["idProfile"].ToString() : "-1";
        }

        /// <summary>The employee's profile in force on the date (Profile columns).</summary>
        public DataTable getEmployeeProfileByDate(string employee, DateTime start)
        {
            // Every matching period is returned, latest start first. Row 0 is therefore the same
            // profile that GetEmployeeProfile picks.
            return GetDataTable(@"SELECT p.*, ep.dataInit, ep.dataEnd FROM EmployeeProfile ep INNER JOIN Profile p ON p.idProfile = ep.idProfile
                WHERE ep.deletedAt IS NULL AND ep.idEmployee = @IdEmployee AND @Date BETWEEN ep.dataInit AND ep.dataEnd ORDER BY ep.dataInit DESC",
                new { IdEmployee = G(employee), Date = start });
        }

        /// <summary>The employee's schedule change of the day (not refused).</summary>
        public DataTable GetEmployeeScheduleChangeFromDate(string idEmployee, DateTime i)
        {
            // status <> 2 leaves out refused changes and keeps pending and approved ones. The
            // newest createdAt comes first, so row 0 is the latest change of that day. The day
            // range is half-open, as in DelAllScalesFromEmployeeDate.
            return GetDataTable(@"SELECT * FROM SchedulesChanges WHERE deletedAt IS NULL AND status <> 2 AND idEmployee = @IdEmployee AND date >= @Start AND date < @End
                ORDER BY createdAt DESC", new { IdEmployee = G(idEmployee), Start = i.Date, End = i.Date.AddDays(1) });
        }

        /// <summary>The schedule the employee's profile plans for the day.</summary>
        public DataTable GetEmployeeScheduleFromDate(string idEmployee, DateTime i)
        {
            // Date carries the full DateTime into the profile BETWEEN, and Year and Month pick the
            // month plan. When several profiles are in force, the schedule from the latest
            // dataInit comes first.
            return GetDataTable("SELECT s.* FROM Employees e" + ProfileDayJoins(i) + "WHERE e.idEmployees = @IdEmployees ORDER BY ep.dataInit DESC",
                new { IdEmployees = G(idEmployee), Date = i, Year = i.Year, Month = i.Month });
        }

        /// <summary>The enabled employees whose profile plans the schedule for the day.</summary>
        public DataTable GetEmployeesOnScheduleOnDate(DateTime sessionSelDate, string sessionSelIdSchedule)
        {
            // Only the profile's month plan is read. Neither SchedulesChanges nor Scale rows are
            // consulted, so a changed or scaled day does not move an employee onto or off this
            // schedule.
            return GetDataTable("SELECT e.idEmployees, e.number, e.name, s.idSchedules, s.name AS scheduleName FROM Employees e" + ProfileDayJoins(sessionSelDate) +
                "WHERE e.deletedAt IS NULL AND e.enable = 1 AND s.idSchedules = @IdSchedules ORDER BY e.number",
                new { IdSchedules = G(sessionSelIdSchedule), Date = sessionSelDate, Year = sessionSelDate.Year, Month = sessionSelDate.Month });
        }

        /// <summary>The employees in the service scale during the interval (idEmployees, startDate, endDate, number, name).</summary>
        public DataTable GetEmployeesScalesServicesByDate(string idScalesServices, DateTime startDate, DateTime endDate)
        {
            // A row is kept when its assignment overlaps the interval. For example, an assignment
            // from day 10 to day 20 matches a query from 15 to 25, since 10 ≤ 25 and 20 ≥ 15. It
            // does not match 21 to 25, since 20 ≥ 21 fails.
            return GetDataTable(@"SELECT ess.idEmployeesScalesServices, ess.idEmployees, ess.startDate, ess.endDate, e.number, e.name
                FROM EmployeesScalesServices ess INNER JOIN Employees e ON e.idEmployees = ess.idEmployees
                WHERE ess.deletedAt IS NULL AND e.deletedAt IS NULL AND ess.id_ScalesServices = @Id AND ess.startDate <= @End AND ess.endDate >= @Start
                ORDER BY e.name, ess.startDate", new { Id = G(idScalesServices), Start = startDate, End = endDate });
        }

        /// <summary>The schedule the profile's month plan gives the day (idSchedules, idMonthSchedules); "0" when none.</summary>
        public DataTable GetProfileIdScheduleAndIdMonthScheduleFromDate(string idProfile, DateTime day)
        {
            // day.Day picks the column, so a day of month 3 reads ms.day3. Only the first matching
            // row is examined below.
            DataTable dt = GetDataTable(@"SELECT ms.day" + day.Day + @" AS idSchedules, ms.idMonthSchedules, pms.idProfile
                FROM ProfileMonthSchedules pms INNER JOIN MonthSchedules ms ON ms.idMonthSchedules = pms.idMonthSchedules AND ms.deletedAt IS NULL
                WHERE pms.deletedAt IS NULL AND pms.idProfile = @IdProfile AND pms.year = @Year AND pms.month = @Month",
                new { IdProfile = G(idProfile), Year = day.Year, Month = day.Month });
            // Either a missing link for the month or an empty day slot leads to the placeholder.
            if (dt.Rows.Count == 0 || dt.Rows[0]["idSchedules"] == DBNull.Value)
            {
                // The placeholder is a single row of strings: "0", "0" and the given profile id.
                // Callers can always read Rows[0], but they must test for "0", not for an empty
                // table.
                dt = new DataTable();
                dt.Columns.Add("idSchedules", typeof(string));
                dt.Columns.Add("idMonthSchedules", typeof(string));
                dt.Columns.Add("idProfile", typeof(string));
                dt.Rows.Add("0", "0", idProfile);
            }
            return dt;
        }

        /// <summary>The profile's month plan link of the month (idMonthSchedules).</summary>
        public DataTable getProfileMonthSchedules(string idProfile, int month, int year)
        {
            // Year and month are compared as plain integers, and every live link is returned.
            return GetDataTable("SELECT * FROM ProfileMonthSchedules WHERE deletedAt IS NULL AND idProfile = @IdProfile AND month = @Month AND year = @Year",
                new { IdProfile = G(idProfile), Month = month, Year = year });
        }

        /// <summary>The employee's service scales of the interval, with the schedules.</summary>
        public DataTable GetScalesFromEmployeeBetweenDate(string idEmp, DateTime fixedStartDate, DateTime fixedEndDate)
        {
            // BETWEEN includes both ends. SetScaleFromEmployeeDate stores the date without its
            // time, so an end date at midnight of the last day still matches that day's rows.
            return GetDataTable(@"SELECT sc.idScale, sc.date, sc.id_ScalesServices, e.idEmployees, e.number, e.name AS empName, s.idSchedules, s.name AS ScheduleName, s.abbreviation, s.minWorkHours
                FROM Scale sc
                INNER JOIN Employees e ON e.idEmployees = sc.idEmployees
                INNER JOIN Schedules s ON s.idSchedules = sc.idSchedules
                WHERE sc.deletedAt IS NULL AND sc.idEmployees = @IdEmployees AND sc.date BETWEEN @Start AND @End ORDER BY sc.date",
                new { IdEmployees = G(idEmp), Start = fixedStartDate, End = fixedEndDate });
        }

        public DataTable GetScalesServices(string idScalesServices)
        {
            return GetDataTable("SELECT * FROM ScalesServices WHERE deletedAt IS NULL AND id_ScalesServices = @Id", new { Id = G(idScalesServices) });
        }

        public DataTable GetScalesServicesRules(string idScalesServices)
        {
            return GetDataTable("SELECT * FROM ScalesServicesRules WHERE deletedAt IS NULL AND idScalesServices = @Id", new { Id = G(idScalesServices) });
        }

        /// <summary>The service's schedules with their week days (seg … dom, fer) and the schedule's hours and colours.</summary>
        public DataTable GetScalesServicesSchedules(string idScalesServices)
        {
            // The rows are ordered by schedule name. The abbreviation and name of the schedule are
            // aliased so they do not clash with columns of ScalesServicesSchedules.
            return GetDataTable(@"SELECT sss.*, s.abbreviation AS abbreviationSchedule, s.name AS ScheduleName, s.minWorkHours, s.entryHour, s.exitHour, s.color, s.textColor
                FROM ScalesServicesSchedules sss INNER JOIN Schedules s ON s.idSchedules = sss.idSchedules
                WHERE sss.deletedAt IS NULL AND sss.id_ScalesServices = @Id ORDER BY s.name", new { Id = G(idScalesServices) });
        }

        public DataTable GetSchedule(string idSchedule)
        {
            // Unlike the name and abbreviation lookups, this has no deletedAt filter, so a
            // soft-deleted schedule is still found by its id.
            return GetDataTable("SELECT * FROM Schedules WHERE idSchedules = @Id", new { Id = G(idSchedule) });
        }

        public DataTable GetScheduleByAbbreviation(string abbreviation)
        {
            // Several live schedules can share an abbreviation, and then all of them are returned.
            return GetDataTable("SELECT * FROM Schedules WHERE deletedAt IS NULL AND abbreviation = @Abbreviation", new { Abbreviation = abbreviation });
        }

        public DataTable GetScheduleByName(string scheduleName)
        {
            return GetDataTable("SELECT * FROM Schedules WHERE deletedAt IS NULL AND name = @Name", new { Name = scheduleName });
        }

        /// <summary>The breaks of a schedule, by entry hour.</summary>
        public DataTable getSchedulesBreaks(string idSchedule)
        {
            // The breaks are read through Breaks.idSchedules, not through the SchedulesBreaks
            // links, ordered by the hour of return.
            return GetDataTable(@"SELECT b.* FROM Breaks b
                WHERE b.deletedAt IS NULL AND b.idSchedules = @Id ORDER BY b.entryHour", new { Id = G(idSchedule) });
        }

        /// <summary>
        /// The schedule changes of the employees (quoted id list) in the interval; status is the status
        /// shown (0 pending, 1 approved, 2 refused), any other value shows them all.
        /// </summary>
        public DataTable GetSchedulesChanges(string idEmployeeList, DateTime startDate, DateTime endDate, int status)
        {
            // The status filter is added only for values 0 to 2. For example, 1 keeps approved
            // changes only, while -1 or 3 add no filter. The LEFT joins keep a change whose before
            // or after schedule has no Schedules row, with a null name.
            return GetDataTable(@"SELECT sc.*, e.number, e.name, sb.name AS scheduleBefore, sa.name AS scheduleAfter
                FROM SchedulesChanges sc
                INNER JOIN Employees e ON e.idEmployees = sc.idEmployee
                LEFT JOIN Schedules sb ON sb.idSchedules = sc.idScheduleBefore
                LEFT JOIN Schedules sa ON sa.idSchedules = sc.idScheduleAfter
                WHERE sc.deletedAt IS NULL AND sc.idEmployee IN (" + InList(idEmployeeList) + ") AND sc.date BETWEEN @Start AND @End" +
                (status >= 0 && status <= 2 ? " AND sc.status = @Status" : "") + " ORDER BY sc.date, e.number",
                new { Start = startDate, End = endDate, Status = status });
        }

        /// <summary>
        /// The swap requests made by or aimed at the employees (quoted id list) in the interval; status is
        /// the status shown (0 pending, 1 approved, 2 refused, other = all) and p5 the superior's status
        /// shown on the same terms (0 with status all = all).
        /// </summary>
        public DataTable GetSchedulesChangesRequests(string idEmployeeList, DateTime startDate, DateTime endDate, int status, int p5)
        {
            // The list text is built once and used in all three IN clauses.
            string ids = InList(idEmployeeList);
            // A request is kept when the requester or either target is in the list, and the date
            // falls within the inclusive interval. The status filter follows the same 0 to 2 rule
            // as GetSchedulesChanges.
            return GetDataTable(@"SELECT r.*, er.number AS numberRequest, er.name AS nameRequest, e1.number AS number1, e1.name AS name1, e2.number AS number2, e2.name AS name2,
                s1.name AS schedule1, s2.name AS schedule2
                FROM SchedulesChangesRequests r
                LEFT JOIN Employees er ON er.idEmployees = r.idEmployeesRequest
                LEFT JOIN Employees e1 ON e1.idEmployees = r.idEmployeesTarget1
                LEFT JOIN Employees e2 ON e2.idEmployees = r.idEmployeesTarget2
                LEFT JOIN Schedules s1 ON s1.idSchedules = r.idSchedulesEmployee1
                LEFT JOIN Schedules s2 ON s2.idSchedules = r.idSchedulesEmployee2
                WHERE r.deletedAt IS NULL AND r.date BETWEEN @Start AND @End
                AND (r.idEmployeesRequest IN (" + ids + ") OR r.idEmployeesTarget1 IN (" + ids + ") OR r.idEmployeesTarget2 IN (" + ids + "))" +
                (status >= 0 && status <= 2 ? " AND r.status = @Status" : "") + " ORDER BY r.date",
                new { Start = startDate, End = endDate, Status = status });
        }

        public DataTable GetScheduleSequence(string id)
        {
            return GetDataTable("SELECT * FROM ScheduleSequence WHERE idScheduleSequence = @Id", new { Id = G(id) });
        }

        /// <summary>The service scales the user is given (name, id_ScalesServices …).</summary>
        public DataTable GetUsersScales(string idUsers)
        {
            return GetDataTable(@"SELECT s.* FROM ScalesServices s INNER JOIN UsersScales us ON us.id_ScalesServices = s.id_ScalesServices
                WHERE s.deletedAt IS NULL AND us.deletedAt IS NULL AND us.idUsers = @IdUsers ORDER BY s.name", new { IdUsers = G(idUsers) });
        }

        /// <summary>Sets the schedule of one day of a month plan; -1 on failure.</summary>
        public int SetMonthScheduleIdScheduleInDay(string gid_idMonthScheduleDay, int day, string idSchedule)
        {
            // The guard is needed because day becomes part of the column name, and a value outside
            // 1 to 31 returns -1 before any SQL runs. The guard does not check the length of the
            // month, so day 31 is accepted for every month.
            if (day < 1 || day > 31)
                return -1;
            // The raw Execute result is returned, not passed through ZeroOrFail. The new value
            // goes through GOrNull, as in MonthDaysParameters.
            return Execute("UPDATE MonthSchedules SET day" + day + " = @IdSchedule, updatedAt = @Now WHERE idMonthSchedules = @Id",
                new { IdSchedule = GOrNull(idSchedule), Now = DateTime.Now, Id = G(gid_idMonthScheduleDay) });
        }

        /// <summary>Gives the employee the schedule of the service scale on the day.</summary>
        public void SetScaleFromEmployeeDate(string idEmp, string idSchedules, string idScalesServices, DateTime day)
        {
            // Nothing here removes an earlier row for the same employee and day.
            // DelAllScalesFromEmployeeDate clears a day's rows.
            Execute("INSERT INTO Scale (idScale, idEmployees, id_ScalesServices, idSchedules, date, createdAt) VALUES (@Id, @IdEmployees, @IdScalesServices, @IdSchedules, @Date, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmp), IdScalesServices = G(idScalesServices), IdSchedules = G(idSchedules), Date = day.Date, Now = DateTime.Now });
        }

        /// <summary>Rewrites the 31 days of a month plan.</summary>
        public void updateMonthSchedules(string idProfileMonthSchedule, string day1, string day2, string day3, string day4, string day5, string day6, string day7, string day8, string day9, string day10, string day11, string day12, string day13, string day14, string day15, string day16, string day17, string day18, string day19, string day20, string day21, string day22, string day23, string day24, string day25, string day26, string day27, string day28, string day29, string day30, string day31)
        {
            // All 31 columns are rewritten, so every day has to be passed, not only the ones that
            // changed.
            var param = MonthDaysParameters(new[] { day1, day2, day3, day4, day5, day6, day7, day8, day9, day10, day11, day12, day13, day14, day15, day16, day17, day18, day19, day20, day21, day22, day23, day24, day25, day26, day27, day28, day29, day30, day31 });
            // The first argument is matched against idMonthSchedules.
            param["Id"] = G(idProfileMonthSchedule);
            param["Now"] = DateTime.Now;
            // The SET list pairs dayN with @DayN through one format string, so the columns and
            // parameters cannot drift apart.
            Execute("UPDATE MonthSchedules SET " + MonthDaysColumns("day{0} = @Day{0}") + ", updatedAt = @Now WHERE idMonthSchedules = @Id", param);
        }

        /// <summary>Rewrites a daily plan, its fields in the same order as addSchedules.</summary>
        public void UpdateSchedules(string idSchedule, string scheduleName, DateTime workHours, DateTime entryHour, DateTime exitHour, DateTime startEntryHour, DateTime stopEntryHour, DateTime startExitHour, DateTime stopExitHour, bool isIsento, string color, int p12, int p13, string abbreviation, string textColor, bool ignoreBreakHours, bool weekSchedule, DateTime minWeekWorkHours, DateTime hourToChangeDay, bool startPreviousDay, string code, DateTime isentoBreakTime, bool fixed1, DateTime fixedStart1, DateTime fixedStop1, bool fixed2, DateTime fixedStart2, DateTime fixedStop2, DateTime notDiscountBreakIfWorkLessThan, bool availableToAllDepartments, bool enabled, bool weeklyComplementaryBreak, bool weeklyRequiredBreak, DateTime toleranceWeekIsento, bool monthIsento, DateTime minMonthWorkHours, DateTime toleranceMonthIsento, bool countAsNightHours)
        {
            try
            {
                // The stored schedule is loaded first, so fields that SetScheduleFields does not
                // set keep their saved values.
                DataLayerDtos dtos = new DataLayerDtos(ConnectionString, CloudConnectionString);
                ScheduleDto schedule = dtos.GetScheduleDto(G(idSchedule));
                // An unknown id returns silently without writing anything.
                if (schedule == null)
                    return;
                SetScheduleFields(schedule, scheduleName, workHours, entryHour, exitHour, startEntryHour, stopEntryHour, startExitHour, stopExitHour, isIsento, color, abbreviation, textColor, ignoreBreakHours, weekSchedule, minWeekWorkHours, hourToChangeDay, startPreviousDay, code, isentoBreakTime, fixed1, fixedStart1, fixedStop1, fixed2, fixedStart2, fixedStop2, notDiscountBreakIfWorkLessThan, availableToAllDepartments, enabled, weeklyComplementaryBreak, weeklyRequiredBreak, toleranceWeekIsento, monthIsento, minMonthWorkHours, toleranceMonthIsento, countAsNightHours);
                // The result of UpdateScheduleDto is not checked. Exceptions are only logged, so
                // the caller cannot tell a failure from success.
                dtos.UpdateScheduleDto(schedule);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int UpdateSchedulesChanges(string sessionIdSchedulesChange, DateTime selectedDate, string selectedIdEmp, string newIdSchedule, string oldIdSchedule, string comments, int confirmed)
        {
            // Every column is rewritten, including the split day, month and year. As on insert, a
            // null comment becomes "".
            return ZeroOrFail(Execute(@"UPDATE SchedulesChanges SET date = @Date, idEmployee = @IdEmployee, idScheduleAfter = @After, idScheduleBefore = @Before, comments = @Comments,
                day = @Day, month = @Month, year = @Year, status = @Status, updatedAt = @Now WHERE idSchedulesChange = @Id",
                new { Date = selectedDate.Date, IdEmployee = G(selectedIdEmp), After = G(newIdSchedule), Before = G(oldIdSchedule), Comments = comments ?? "", Day = selectedDate.Day, Month = selectedDate.Month, Year = selectedDate.Year, Status = confirmed, Now = DateTime.Now, Id = G(sessionIdSchedulesChange) }));
        }

        public void UpdateSchedulesChangesRequestStatus(string id, int status)
        {
            // Only status changes here; statusSuperior keeps its value. Nothing is returned.
            Execute("UPDATE SchedulesChangesRequests SET status = @Status, updatedAt = @Now WHERE id = @Id", new { Status = status, Now = DateTime.Now, Id = G(id) });
        }

        public void UpdateSchedulesChangesRequestStatusSuperior(string id, int statusSuperior)
        {
            // Only statusSuperior changes here, and status is left as stored.
            Execute("UPDATE SchedulesChangesRequests SET statusSuperior = @Status, updatedAt = @Now WHERE id = @Id", new { Status = statusSuperior, Now = DateTime.Now, Id = G(id) });
        }

        public void UpdateSchedulesChangesStatus(string id, int status)
        {
            // The codes are the ones GetSchedulesChanges filters on, and nothing is returned.
            Execute("UPDATE SchedulesChanges SET status = @Status, updatedAt = @Now WHERE idSchedulesChange = @Id", new { Status = status, Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int UpdateScheduleSequence(string idSchedule, string code, string name, int numberDays, bool enable)
        {
            // A non-negative result from the update becomes 0 through ZeroOrFail.
            return ZeroOrFail(Execute("UPDATE ScheduleSequence SET code = @Code, name = @Name, numberDays = @NumberDays, enable = @Enable, updatedAt = @Now WHERE idScheduleSequence = @Id",
                new { Code = code, Name = name, NumberDays = numberDays, Enable = enable, Now = DateTime.Now, Id = G(idSchedule) }));
        }

        public void UpdateSSElement(string idSSElement, string idSchedule, int id2, string idScheduleAux)
        {
            // The mapping is the one AddSSElement uses: idSchedule fills idScheduleSequence, id2
            // fills number and idScheduleAux fills idSchedule.
            Execute("UPDATE SSElement SET idScheduleSequence = @IdSequence, number = @Number, idSchedule = @IdSchedule, updatedAt = @Now WHERE idSsElement = @Id",
                new { IdSequence = G(idSchedule), Number = id2, IdSchedule = G(idScheduleAux), Now = DateTime.Now, Id = G(idSSElement) });
        }
    }
}
