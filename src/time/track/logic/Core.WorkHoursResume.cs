/*
 * Builds one employee's daily work summary for a given date and passes it to SaveWorkResume, which
 * persists it. It reuses the first stored summary for that exact date, deletes any others, or
 * creates a new one, and stops early when that summary is closed. It then resolves the day's
 * schedule, keeps only the movements and absences that fall inside the schedule's day window, and
 * resets every computed field. From there it follows one of three paths: a scheduled normal day,
 * an unscheduled normal day, or a vacation or holiday day. Each path classifies worked time
 * against expected time and extra hours. It writes the IgnoredRecalc flag and the employee's
 * PackageHourDay parameter as side effects, and it returns false if anything throws.
 */
using log4net;
using System;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Returns the result of SaveWorkResume, true without saving when the stored summary is
        /// closed, or false when any step throws.
        /// </summary>
        public bool ResumeWorkHours(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date)
        {
            // Every step runs inside this try, so a failure in any helper or in persistence is
            // logged and reported as false rather than propagated.
            try
            {
                // Matching uses full DateTime equality, so a stored summary matches only if its
                // Date has the same time component as the date argument.
                var workResumesList = employeesWorkResumeInformation.WorkResumesList.Where(x => x.Date == date).ToList();

                WorkResumeDto workResumeDto;
                if (workResumesList.Count > 0)
                {
                    // The first match is reused and every later duplicate is deleted from the
                    // database, so at most one summary per date survives this call.
                    workResumeDto = workResumesList.FirstOrDefault();

                    // The duplicates are deleted before the Closed check below, so they are
                    // removed even when the kept summary is closed and never recalculated.
                    if (workResumesList.Count > 1)
                    {
                        foreach (var resume in workResumesList.Skip(1))
                        {
                            _logic.Database.DeleteWorkResumeDto(resume.IdWorkResume);
                        }
                    }
                }
                else
                {
                    // A new summary is marked IsNew. Its extra hours start approved only when the
                    // global parameters do not require approval of extra hours.
                    workResumeDto = new WorkResumeDto()
                    {
                        IdEmployee = employeesWorkResumeInformation.Employee.IdEmployees,
                        Date = date,
                        Day = date.Day,
                        Month = date.Month,
                        Year = date.Year,
                        IsNew = true,
                        ExtraHoursAproved = !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired,
                    };
                }

                // A closed summary is left untouched. IgnoredRecalc records that the recalculation
                // was skipped, and true is returned without saving.
                if (workResumeDto.Closed)
                {
                    IgnoredRecalc = true;
                    return true;
                }

                // In cloud mode every log line in this method is prefixed with the client id, so
                // entries from different clients can be told apart.
                Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + string.Format("CALCULATE WORK HOURS - employee ({0}, {1}, {2}) on date {3}",
                                      employeesWorkResumeInformation.Employee.IdEmployees, employeesWorkResumeInformation.Employee.Number,
                                      employeesWorkResumeInformation.Employee.Name, Utils.DateTimeToStringOnlyDate(date)));

                // A precomputed schedule for the calendar day is preferred. When that entry is
                // null, a Schedules object is built for the employee and date, and its
                // SchedulesDto is used instead.
                var schedule = employeesWorkResumeInformation.SchedulesDictionary[date.Date] ??
                               new Schedules(_logic, employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, true, true, false, false).SchedulesDto;

                // Monthly absence bookkeeping for the employee runs before any filtering, and it
                // runs even when this day later has no movements.
                AddMonthAbsence(employeesWorkResumeInformation.Employee.IdEmployees, date);

                // Movements are kept only if not ignored, WorkCode parses as an integer from -1 to 10 and the
                // time falls within the schedule day window, both ends inclusive. Non-numeric
                // codes are dropped.
                var movements = employeesWorkResumeInformation.MovementsList.Where(x => !x.Ignored && int.TryParse(x.WorkCode, out int value) && value >= -1 && value <= 10 &&
                                                                                        x.Date >= schedule.StartOfDay && x.Date <= schedule.EndOfDay).ToList();

                // Expected break information from the schedule is loaded into the summary before
                // the resets below. CalculateBreakHours and the break-discount rule later compare
                // against it.
                GetExpectedBreakTimeFromSchedule(schedule, workResumeDto);

                // All computed fields are reset, so a recalculation of an existing summary never
                // keeps values from a previous run.
                workResumeDto.IsOnAbsences = false;
                workResumeDto.IsOnVacancies = false;
                workResumeDto.Fault = false;
                workResumeDto.Late = false;
                workResumeDto.LateTime = SharedUtils.GetMinimunDate();
                workResumeDto.IdWorkInformation = Oids.idWorkInformationDefault;
                workResumeDto.EfectiveWorkHours = SharedUtils.GetMinimunDate();
                workResumeDto.FullEfectiveWorkHours = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraHours = SharedUtils.GetMinimunDate();
                // Exceptions are checked against the filtered movements only, and the 1 or 0 flag
                // below mirrors the boolean for storage.
                workResumeDto.NotTratedExceptions = CheckExceptions(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), date, movements);
                workResumeDto.HasExceptions = workResumeDto.NotTratedExceptions ? 1 : 0;
                workResumeDto.IdWorkInformation = Oids.idWorkInformationDefault;
                workResumeDto.Comments = string.Empty;
                workResumeDto.AbsenceHours = 0;
                workResumeDto.AbsenceMinutes = 0;
                workResumeDto.RemoveBreakHour = false;

                // Spacing out the stored movements applies only to an odd number of movements, on
                // a scheduled and non-exempt day, with the blank-spaces parameter on. Every other
                // case takes the sequential fill below.
                if (_logic.Parameters.ParametersDto.ShowBlankSpacesInOddMovements && movements.Count % 2 != 0 && schedule.EmployeeHasSchedule && !schedule.Isento)
                {
                    FillWorkResumeDtoWithMovements(schedule, movements, workResumeDto);
                }
                else
                {
                    // Reflection fills properties M1 through M10 in order. For example, 3
                    // movements set M1 to M3 to their times and M4 to M10 to the minimum date.
                    // Movements past the tenth get no slot, and a missing property is skipped by
                    // the null-conditional call.
                    for (int i = 0; i < 10; i++)
                    {
                        typeof(WorkResumeDto).GetProperty($"M{i + 1}")?.SetValue(workResumeDto, i < movements.Count ? movements[i].Date : SharedUtils.GetMinimunDate());
                    }
                }
                // The extra-hour, night, holiday and break buckets are reset here and left at
                // their minimum values, because no later step in this method sets them.
                workResumeDto.ExtraDiurnal = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraStart = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraEnd = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraNight = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraNightStart = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraNightEnd = SharedUtils.GetMinimunDate();
                workResumeDto.WeeklyComplementaryBreakUntil8h = SharedUtils.GetMinimunDate();
                workResumeDto.WeeklyComplementaryBreakAfter8h = SharedUtils.GetMinimunDate();
                workResumeDto.HolidayUntil8h = SharedUtils.GetMinimunDate();
                workResumeDto.HolidayAfter8h = SharedUtils.GetMinimunDate();
                workResumeDto.CompensatoryBreak = SharedUtils.GetMinimunDate();
                workResumeDto.WeeklyRequiredBreakUntil8h = SharedUtils.GetMinimunDate();
                workResumeDto.WeeklyRequiredBreakAfter8h = SharedUtils.GetMinimunDate();
                workResumeDto.Meal = 0;
                workResumeDto.CompensatoryBreakSeconds = 0;
                workResumeDto.ExtraHoursToDisplay = "00:00";
                workResumeDto.TextColor = string.Empty;
                workResumeDto.BackColor = string.Empty;
                workResumeDto.AbsenceDescription = string.Empty;
                workResumeDto.AbsenceDescriptionDetails = string.Empty;
                workResumeDto.AbsenceDescriptionCode = string.Empty;
                workResumeDto.AbsenceDescriptionOnlyName = string.Empty;
                workResumeDto.NightWork = SharedUtils.GetMinimunDate();
                workResumeDto.ExtraHoursOriginalValue = SharedUtils.GetMinimunDate();
                workResumeDto.HasMovementsToApprove = false;
                workResumeDto.HasAbsencesToApprove = false;
                workResumeDto.HasVacationsToApprove = false;
                workResumeDto.HasHoursPackageToApprove = false;
                // Expected work time starts from the schedule, and absences, vacations and
                // holidays may lower it further down.
                workResumeDto.MinWorkHoursTimeSpan = schedule.TsExpectedWorkHours;
                workResumeDto.Isento = schedule.Isento;
                workResumeDto.IdSchedule = schedule.IdSchedules;
                workResumeDto.ChangedSchedule = schedule.ChangedSchedule;
                workResumeDto.StartOfDay = schedule.StartOfDay;
                workResumeDto.EndOfDay = schedule.EndOfDay;

                var absenceHours = TimeSpan.Zero;
                // The two employee flags count as on only when stored as exactly 1.
                var removeLunch = employeesWorkResumeInformation.Employee.RemoveLunchHour == 1;
                var removeBreakWhenNotMoves = employeesWorkResumeInformation.Employee.RemoveLunchHourWithoutMoviments == 1;
                var compensatoryBreakSeconds = TimeSpan.Zero;
                // hasMoves is taken from the filtered list, so movements that are ignored, have
                // out-of-range codes or fall outside the schedule window do not count as work.
                var hasMoves = movements.Count > 0;

                // One call supplies both flags. isHalfDay is used again in the vacation-or-holiday
                // branch and is also passed on to SaveWorkResume.
                var (isHoliday, isHalfDay) = VerifyHolidaysWithHalfDay(date, employeesWorkResumeInformation.Employee.IdEmployees);
                workResumeDto.IsHoliday = isHoliday;
                // PackageHourDay is written back into the shared EmployeeParameters object, so it
                // stays set for whoever reads those parameters after this call.
                employeesWorkResumeInformation.EmployeeParameters.PackageHourDay = employeesWorkResumeInformation.EmployeeParameters.HourPackageDayToUse.Contains(SharedUtils.GetDayOhWeek(workResumeDto.IsHoliday, date));
                workResumeDto.IsPackageHoursDay = employeesWorkResumeInformation.EmployeeParameters.PackageHourDay ? 1 : 0;

                // An absence counts only if both its start and its end lie inside the schedule day
                // window, so an absence that runs past either edge is ignored for this day.
                var absenceList = employeesWorkResumeInformation.AbsencesList.Where(x => x.Absence.StartDate >= schedule.StartOfDay && x.Absence.StartDate <= schedule.EndOfDay &&
                                                                                    x.Absence.EndDate >= schedule.StartOfDay && x.Absence.EndDate <= schedule.EndOfDay).ToList();

                workResumeDto.IsOnAbsences = absenceList.Count > 0;
                var timeToForAbsence = default(TimeSpan);
                var isSystemFault = false;

                if (workResumeDto.IsOnAbsences)
                {
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "CALCULATE WORK HOURS - employee:" +
                                    employeesWorkResumeInformation.Employee.IdEmployees + " is on absences on date:" +
                                    Utils.DateTimeToString(date));

                    foreach (var absenceInfo in absenceList)
                    {
                        // Each absence's duration is built from its stored hours and minutes.
                        // Seconds are always zero.
                        var hoursOfAbsence =
                            new TimeSpan(absenceInfo.Absence.Hours, absenceInfo.Absence.Minutes, 0);
                        // A system-fault absence adds no hours and never lowers expected time. It
                        // only sets isSystemFault, which is handed to SaveWorkResume.
                        if (!SharedUtils.IsSystemFault(absenceInfo.Absence.Reason, true))
                        {
                            // Only reasons flagged 1 reduce expected time. For example, 8h
                            // expected with a 2h30 absence leaves 5h30.
                            if (absenceInfo.Reason.DiscountFromExpectedHours == 1)
                            {
                                workResumeDto.MinWorkHoursTimeSpan =
                                    workResumeDto.MinWorkHoursTimeSpan.Subtract(hoursOfAbsence);
                            }

                            // Absence hours accumulate even when the reason does not reduce
                            // expected time. That total later decides whether a day with no
                            // movements counts as a fault.
                            absenceHours = absenceHours.Add(hoursOfAbsence);
                        }
                        else
                        {
                            isSystemFault = true;
                        }
                    }

                    // Absences longer than the expected time would make it negative. For example,
                    // two 5h absences on an 8h day give minus 2h, which is clamped to zero.
                    if (workResumeDto.MinWorkHoursTimeSpan.TotalMinutes < 0)
                    {
                        workResumeDto.MinWorkHoursTimeSpan = TimeSpan.Zero;
                    }
                }
                else
                {
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") +
                              "CALCULATE WORK HOURS - employee:" +
                              employeesWorkResumeInformation.Employee.IdEmployees +
                              " isnt on absences on date:" + Utils.DateTimeToString(date));
                }

                // Break time counts as zero when there are no movements, when the schedule ignores
                // breaks, or when the employee records only one movement a day. Otherwise
                // CalculateBreakHours derives it from the movements.
                if (!hasMoves || schedule.IgnoreBreakHours ||
                    employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
                {
                    workResumeDto.BreakHoursTimeSpan = TimeSpan.Zero;
                }
                else
                {
                    CalculateBreakHours(workResumeDto, movements);
                }

                // Because && binds tighter than ||, a vacation matches if its start falls between
                // date and the end of that day, or if its process date equals date. Only the first
                // match is used.
                var vacation =
                    employeesWorkResumeInformation.VacationsList.FirstOrDefault(
                        x => x.StartDate >= date && x.StartDate <= SharedUtils.GetEndDay(date.Date) ||
                             x.DateOfProccess == date);
                workResumeDto.IsOnVacancies = vacation != null;

                if (workResumeDto.IsOnVacancies)
                {
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") +
                                    "CALCULATE WORK HOURS - employee:" +
                                    employeesWorkResumeInformation.Employee.IdEmployees +
                                    " is on vacations on date:" + Utils.DateTimeToString(date));

                    // The vacation handler is told whether the employee worked, so a vacation day
                    // with movements can be treated differently from one without.
                    DiscountVacationsDayIfWork(employeesWorkResumeInformation.Employee.IdEmployees, workResumeDto,
                        hasMoves,
                        date, vacation);
                }
                else
                {
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") +
                              "CALCULATE WORK HOURS - employee:" +
                              employeesWorkResumeInformation.Employee.IdEmployees +
                              " isnt on vacations on date:" + Utils.DateTimeToString(date));
                }

                // The normal-day path runs when there is no vacation and the day is not a holiday.
                // A holiday also takes it when the parameter allows holidays to be normal days and
                // the employee has a schedule. Every other case goes to the final else branch.
                if (!workResumeDto.IsOnVacancies &&
                    (!workResumeDto.IsHoliday ||
                     _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                {
                    if (schedule.EmployeeHasSchedule)
                    {
                        if (!schedule.Isento)
                        {
                            // Break-related movements and absence time are handled only for
                            // non-exempt schedules. timeToForAbsence is filled by reference and
                            // passed on to SaveWorkResume.
                            ProccessTimeAndMovsFromBreaks(employeesWorkResumeInformation.Employee.IdEmployees, schedule,
                                movements, absenceList, ref timeToForAbsence);
                        }

                        // Movements flagged to be ignored for break time are left out of this
                        // count. The break-discount rule below needs exactly 2.
                        var movementsForBreakCount = movements.Count(x => !x.IgnoreToBreakTime);

                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") +
                                  "CALCULATE WORK HOURS - employee:" +
                                  employeesWorkResumeInformation.Employee.IdEmployees +
                                  " success selecting schedule details from scheduleID:" + schedule.IdSchedules);

                        if (!hasMoves)
                        {
                            // A scheduled day with no movements is a fault only if the schedule is
                            // neither weekly nor monthly exempt and no non-system-fault absence
                            // hours were recorded.
                            if (!schedule.WeekSchedule && !schedule.MonthIsento &&
                                absenceHours.TotalMinutes == 0)
                                workResumeDto.Fault = true;
                        }
                        else
                        {
                            if (employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
                            {
                                // With one movement a day, worked time is simply set to the
                                // expected time and is not computed from the movements.
                                workResumeDto.FullEfectiveWorkHoursTimeSpan = workResumeDto.EfectiveWorkHoursTimeSpan =
                                    workResumeDto.MinWorkHoursTimeSpan;
                            }
                            else
                            {
                                workResumeDto.FullEfectiveWorkHoursTimeSpan = workResumeDto.EfectiveWorkHoursTimeSpan =
                                    CalculateWorkHoursDto(movements, schedule, workResumeDto.DriveHour);
                            }

                            // These flags record whether the day spans a break. Each flag may be
                            // satisfied by a different break when the schedule has several.
                            var leftAfterBreak = false;
                            var enteredBeforeBreak = false;
                            // hasMoves guarantees at least one entry, so indexing the first and
                            // last filtered movements is safe here. With a single movement both
                            // are the same time.
                            var firstMove = movements[0].Date;
                            var lastMove = movements[movements.Count - 1].Date;
                            if (!schedule.Isento && schedule.BreaksList.Count > 0)
                            {
                                foreach (var breakDto in schedule.BreaksList)
                                {
                                    if (firstMove < breakDto.EntryHourDate)
                                    {
                                        enteredBeforeBreak = true;
                                    }

                                    if (lastMove > breakDto.ExitHourDate)
                                    {
                                        leftAfterBreak = true;
                                    }
                                }
                            }

                            // The break is deducted when removeLunch is on. It is also deducted
                            // when the remove-without-movements flag is on, no break was taken,
                            // exactly two break-relevant movements exist, and the schedule is
                            // exempt or the movements span a break.
                            if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay &&
                                (removeLunch ||
                                 removeBreakWhenNotMoves && workResumeDto.BreakHoursTimeSpan.TotalMinutes == 0 &&
                                 movementsForBreakCount == 2 && (schedule.Isento || leftAfterBreak && enteredBeforeBreak)))
                            {
                                var discountBreak = true;
                                // A short day keeps its break. For example, with a 300-minute
                                // threshold and two movements covering 240 minutes, nothing is
                                // deducted.
                                if (schedule.NotDiscountBreakIfWorkLessThanMinutes > 0 && movementsForBreakCount == 2 &&
                                    workResumeDto.EfectiveWorkHoursTimeSpan.TotalMinutes < schedule.NotDiscountBreakIfWorkLessThanMinutes)
                                {
                                    discountBreak = false;
                                }

                                // With a single scheduled break and removeLunch, a day that ends
                                // before the break window opens or starts after it closes never
                                // overlaps it, so no break is deducted.
                                if (!schedule.Isento && discountBreak && removeLunch && schedule.BreaksList.Count == 1)
                                {
                                    var breakDto = schedule.BreaksList[0];
                                    if (lastMove < breakDto.StartEntryHourDate)
                                    {
                                        discountBreak = false;
                                    }

                                    if (firstMove > breakDto.StopExitHourDate)
                                    {
                                        discountBreak = false;
                                    }
                                }

                                // Only the untaken part of the break is deducted. For example, 60
                                // minutes required and 20 taken removes 40, turning 7h into 6h20.
                                // A result at or below zero becomes zero.
                                if (discountBreak && workResumeDto.BreakHoursTimeSpan < workResumeDto.BreakHoursToRemoveTimeSpan)
                                {
                                    workResumeDto.RemoveBreakHour = true;
                                    var missingBreak = workResumeDto.BreakHoursToRemoveTimeSpan - workResumeDto.BreakHoursTimeSpan;
                                    if (workResumeDto.EfectiveWorkHoursTimeSpan - missingBreak <= TimeSpan.Zero)
                                    {
                                        workResumeDto.EfectiveWorkHoursTimeSpan = TimeSpan.Zero;
                                    }
                                    else
                                    {
                                        workResumeDto.EfectiveWorkHoursTimeSpan -= missingBreak;
                                    }
                                }
                            }

                            // Full worked time is overwritten with the value after the break
                            // deduction, so both fields agree before the split into normal and
                            // extra hours.
                            workResumeDto.FullEfectiveWorkHoursTimeSpan = workResumeDto.EfectiveWorkHoursTimeSpan;

                            // A schedule with no expected hours is classified as normal and gets
                            // no extra-hour calculation.
                            if (schedule.TsExpectedWorkHours == TimeSpan.Zero)
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") +
                                          "CALCULATE WORK HOURS - employee:" +
                                          employeesWorkResumeInformation.Employee.IdEmployees +
                                          " doesnt have min work hours from schedule(" +
                                          schedule.IdSchedules + ") on date:" + Utils.DateTimeToString(date) + "!");
                                workResumeDto.Comments += " || doesnt have min work hours";
                                workResumeDto.IdWorkInformation = Oids.idWorkInformationNormal;
                            }
                            else
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") +
                                          "CALCULATE WORK HOURS - employee:" +
                                          employeesWorkResumeInformation.Employee.IdEmployees + " have min work hours (" +
                                          schedule.TsExpectedWorkHours +
                                          ") from schedule(" + schedule.IdSchedules + ") on date:" +
                                          Utils.DateTimeToString(date) + "!");

                                workResumeDto.IdWorkInformation = Oids.idWorkInformationNormal;

                                // Under expected time, absence credit can make up the shortfall.
                                // The target becomes expected time plus absenceExtraTime, and the
                                // credit is capped at that target.
                                if (workResumeDto.EfectiveWorkHoursTimeSpan < workResumeDto.MinWorkHoursTimeSpan)
                                {
                                    var absenceExtraHoursTimeSpan =
                                        GetAbsencesTotalTimeForDay(absenceList, out TimeSpan absenceExtraTime, out compensatoryBreakSeconds);
                                    var expectedHoursToDay = workResumeDto.MinWorkHoursTimeSpan.Add(absenceExtraTime);

                                    if (absenceExtraHoursTimeSpan > expectedHoursToDay)
                                    {
                                        absenceExtraHoursTimeSpan = expectedHoursToDay;
                                    }

                                    // For example, with 8h expected, no absenceExtraTime, 3h of
                                    // credit and 6h worked, the extra is 1h and effective time
                                    // drops to 5h. Effective time is reduced only when it exceeds
                                    // the extra.
                                    if (workResumeDto.EfectiveWorkHoursTimeSpan.Add(absenceExtraHoursTimeSpan) >= expectedHoursToDay)
                                    {
                                        workResumeDto.ExtraHoursTimeSpan = workResumeDto.EfectiveWorkHoursTimeSpan
                                            .Add(absenceExtraHoursTimeSpan)
                                            .Subtract(expectedHoursToDay);
                                        if (workResumeDto.EfectiveWorkHoursTimeSpan > workResumeDto.ExtraHoursTimeSpan)
                                        {
                                            workResumeDto.EfectiveWorkHoursTimeSpan -= workResumeDto.ExtraHoursTimeSpan;
                                        }

                                        workResumeDto.Comments += "|| Work Extra Hours";
                                        workResumeDto.IdWorkInformation = Oids.idWorkInformationExtraHours;
                                    }
                                    else
                                    {
                                        // When worked time plus absence credit still falls short
                                        // of the target, the day is classified as incomplete.
                                        workResumeDto.Comments += "|| not Work Expected Hours";
                                        workResumeDto.IdWorkInformation = Oids.idWorkInformationIncomplet;
                                    }
                                }
                                else if (workResumeDto.EfectiveWorkHoursTimeSpan > workResumeDto.MinWorkHoursTimeSpan)
                                {
                                    var absenceExtraHoursTimeSpan = GetAbsencesTotalTimeForDay(absenceList, out TimeSpan absenceExtraTime, out compensatoryBreakSeconds);
                                    var expectedHoursToDay = workResumeDto.MinWorkHoursTimeSpan.Add(absenceExtraTime);

                                    if (absenceExtraHoursTimeSpan.TotalMinutes > 0 &&
                                        workResumeDto.EfectiveWorkHoursTimeSpan.Add(absenceExtraHoursTimeSpan) >= expectedHoursToDay)
                                    {
                                        workResumeDto.ExtraHoursTimeSpan = workResumeDto.EfectiveWorkHoursTimeSpan
                                            .Add(absenceExtraHoursTimeSpan)
                                            .Subtract(expectedHoursToDay);
                                        if (workResumeDto.EfectiveWorkHoursTimeSpan > workResumeDto.ExtraHoursTimeSpan)
                                        {
                                            workResumeDto.EfectiveWorkHoursTimeSpan -= workResumeDto.ExtraHoursTimeSpan;
                                        }

                                        workResumeDto.Comments += "|| Work Extra Hours";
                                        workResumeDto.IdWorkInformation = Oids.idWorkInformationExtraHours;
                                    }
                                    else
                                    {
                                        // Without absence credit, everything above expected time
                                        // is extra. For example, 9h worked against 8h gives 1h
                                        // extra and 8h effective.
                                        workResumeDto.Comments += "|| Work Extra Hours";
                                        workResumeDto.ExtraHoursTimeSpan = workResumeDto.EfectiveWorkHoursTimeSpan -
                                                                   workResumeDto.MinWorkHoursTimeSpan;
                                        workResumeDto.EfectiveWorkHoursTimeSpan -= workResumeDto.ExtraHoursTimeSpan;
                                        workResumeDto.IdWorkInformation = Oids.idWorkInformationExtraHours;
                                    }
                                }
                                else
                                {
                                    // Worked time exactly equal to expected time is normal, with
                                    // no extra hours.
                                    workResumeDto.IdWorkInformation = Oids.idWorkInformationNormal;
                                }
                            }

                            // Fault and lateness checks need real movement times, so they are
                            // skipped for one-movement-a-day employees.
                            if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
                            {
                                VerifyFault(schedule, movements, workResumeDto);
                                VerifyLate(absenceList, movements, schedule, workResumeDto);
                            }

                            // Late is derived from whatever late time VerifyLate left. Any
                            // non-zero value marks the day late.
                            if (TimeSpan.Zero != workResumeDto.LateTimeTimeSpan)
                                workResumeDto.Late = true;
                        }
                    }
                    else
                    {
                        Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") +
                                 "CALCULATE WORK HOURS - Employee dont have any schedule selected");

                        // Without a schedule, all worked time is extra. Nothing is marked as a
                        // fault when there are no movements.
                        if (hasMoves)
                        {
                            workResumeDto.ExtraHoursTimeSpan = workResumeDto.FullEfectiveWorkHoursTimeSpan =
                                CalculateWorkHoursDto(movements, schedule, workResumeDto.DriveHour);
                            // The extra-hours classification is chosen from the value before the
                            // deduction below.
                            if (workResumeDto.ExtraHoursTimeSpan.TotalMinutes > 0)
                            {
                                workResumeDto.IdWorkInformation = Oids.idWorkInformationExtraHours;
                            }

                            workResumeDto.Comments += "|| employee work and dont have expected schedule";
                            // The configured minutes are deducted only when worked time exceeds
                            // the minimum. For example, with 30 to remove, a 360-minute threshold
                            // and 420 minutes worked, 390 minutes remain as extra.
                            if (_logic.Parameters.ParametersDto.TimeToRemoveOnDayWithoutSchedule > 0 &&
                                workResumeDto.FullEfectiveWorkHoursTimeSpan.TotalMinutes >
                                _logic.Parameters.ParametersDto.MinWorkTimeOnDayWithoutScheduleToRemoveTime)
                                workResumeDto.FullEfectiveWorkHoursTimeSpan = workResumeDto.FullEfectiveWorkHoursTimeSpan
                                    .Add(-TimeSpan.FromMinutes(_logic.Parameters.ParametersDto
                                        .TimeToRemoveOnDayWithoutSchedule));
                            workResumeDto.ExtraHoursTimeSpan = workResumeDto.FullEfectiveWorkHoursTimeSpan;
                        }
                    }
                }
                else
                {
                    // This branch covers vacation days and holidays that are not treated as normal
                    // days. Expected time is reduced first, then any work done is classified.
                    var isInVacation = false;
                    if (vacation != null)
                    {
                        // A vacation shorter than one day removes its own length from expected
                        // time.
                        if (vacation.NumberDays < 1) //MEIO DIA
                        {
                            isInVacation = true;
                            var startTime = vacation.StartDate;
                            var endTime = vacation.EndDate;
                            var timeToRemove = endTime - startTime;
                            // A zero-length span, or one whose hour component is 23, is treated as
                            // half of the schedule's expected time. For example, 8h expected
                            // removes 4h.
                            if (timeToRemove.TotalMinutes == 0 || timeToRemove.Hours == 23)
                            {
                                timeToRemove = new TimeSpan(schedule.TsExpectedWorkHours.Ticks / 2);
                            }
                            else if (schedule.BreaksList.Count > 1)
                            {
                                foreach (var time in schedule.BreaksList)
                                {
                                    if (time.ExitHourDate < endTime)
                                    {
                                        timeToRemove -= time.ExitHourDate - time.EntryHourDate;
                                    }
                                }
                            }

                            // Subtracting the half-day time may go below zero, so expected time is
                            // clamped at zero.
                            workResumeDto.MinWorkHoursTimeSpan = workResumeDto.MinWorkHoursTimeSpan.Add(-timeToRemove);
                            if (workResumeDto.MinWorkHoursTimeSpan < TimeSpan.Zero)
                            {
                                workResumeDto.MinWorkHoursTimeSpan = TimeSpan.Zero;
                            }
                        }
                        else
                            workResumeDto.MinWorkHoursTimeSpan =
                                TimeSpan.Zero; //Zero, ou seja, n„o ir· marcar Falha para este FuncionarioX
                    }

                    if (workResumeDto.IsHoliday)
                    {
                        // A half-day holiday halves whatever expected time remains after any
                        // vacation adjustment. For example, 8h becomes 4h. A full holiday sets it
                        // to zero.
                        if (isHalfDay)
                        {
                            workResumeDto.MinWorkHoursTimeSpan =
                                new TimeSpan(workResumeDto.MinWorkHoursTimeSpan.Ticks / 2);
                        }
                        else
                            workResumeDto.MinWorkHoursTimeSpan = TimeSpan.Zero;
                    }

                    if (hasMoves)
                    {
                        // Worked time is computed from the movements even though this is a
                        // vacation or holiday day.
                        workResumeDto.FullEfectiveWorkHoursTimeSpan = CalculateWorkHoursDto(movements, schedule, workResumeDto.DriveHour);

                        //O employee esta numa ausencia ou num feriado, mas trabalho algo por isso temos de passar toda a informaÁ„o de FullEfectiveWorkHoursTimeSpan para Efective....
                        if (isInVacation | isHalfDay)
                        {
                            workResumeDto.EfectiveWorkHoursTimeSpan = workResumeDto.FullEfectiveWorkHoursTimeSpan;

                            // Effective time is capped at the reduced expected time and the
                            // remainder becomes extra. For example, on a half-day holiday with 4h
                            // expected and 5h worked, the extra is 1h and the effective time is
                            // 4h.
                            if (workResumeDto.EfectiveWorkHoursTimeSpan >
                                workResumeDto.MinWorkHoursTimeSpan)
                            {
                                workResumeDto.ExtraHoursTimeSpan =
                                    workResumeDto.EfectiveWorkHoursTimeSpan - workResumeDto.MinWorkHoursTimeSpan;
                                workResumeDto.EfectiveWorkHoursTimeSpan -= workResumeDto.ExtraHoursTimeSpan;
                            }
                        }
                        else
                        {
                            // On a full vacation or full holiday, all worked time becomes extra,
                            // after the same optional deduction as an unscheduled day. Effective
                            // time stays at its reset value.
                            if (_logic.Parameters.ParametersDto.TimeToRemoveOnDayWithoutSchedule > 0 &&
                                workResumeDto.FullEfectiveWorkHoursTimeSpan.TotalMinutes >
                                _logic.Parameters.ParametersDto.MinWorkTimeOnDayWithoutScheduleToRemoveTime)
                                workResumeDto.FullEfectiveWorkHoursTimeSpan = workResumeDto.FullEfectiveWorkHoursTimeSpan
                                    .Add(-TimeSpan.FromMinutes(_logic.Parameters.ParametersDto
                                        .TimeToRemoveOnDayWithoutSchedule));
                            workResumeDto.ExtraHoursTimeSpan = workResumeDto.FullEfectiveWorkHoursTimeSpan;
                        }

                        // The extra-hours classification is set only for a positive extra.
                        // Otherwise the default classification from the reset remains.
                        if (workResumeDto.ExtraHoursTimeSpan > TimeSpan.Zero)
                        {
                            workResumeDto.IdWorkInformation = Oids.idWorkInformationExtraHours;
                        }

                        workResumeDto.Comments += "|| employee work and is on vacations or in absences";
                    }
                }

                // Everything computed above goes to SaveWorkResume, including the filtered
                // absences and movements and the system-fault flag, and its result becomes this
                // method's return value.
                return SaveWorkResume(employeesWorkResumeInformation, absenceList, workResumeDto, date, movements, compensatoryBreakSeconds, isHalfDay, schedule, timeToForAbsence, isSystemFault);
            }
            catch (Exception ex)
            {
                // The failure is logged with the employee id and the exception, and false tells
                // the caller this date was not saved.
                Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") +
                          "Error getting resumeWorkHours from employee with ID: " +
                          employeesWorkResumeInformation.Employee.IdEmployees + "  message error: " + ex.Message,
                    ex);
                return false;
            }
        }
    }
}
