/*
 * Works out how many minutes one employee gains or loses in the hours package on a given day, and
 * stores that value in the day's package-hours resume record. The month's records are loaded
 * first. The day's record is then found, created or cleaned of duplicates. Days on month- or
 * week-based schedules go to separate month and week routines. Other days build a signed minute
 * value from extra hours, absences, shortfall against expected work, and holiday and weekend
 * settings. That value is then scaled, rounded and clamped to daily and monthly limits before
 * being written back. UpdateHoursPackageTable then runs to refresh the package totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using DataLayer;
using Newtonsoft.Json;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Besides the package record itself, this can rewrite the work resume's extra hours and
        /// relabel absences, persisting both. It returns true on every path except the month/week
        /// handoff, where it passes on that routine's result.
        /// </summary>
        public bool ResumePackageHours(DateTime date, EmployeeDto employee, ScheduleDto schedule, WorkResumeDto workResume, EmployeeParameterSettings employeeParameters, List<AbsenceWithReasonDto> listAbsencesOfDay)
        {
            // The package feature must be on both globally and for this employee, and all inputs
            // must be present; otherwise nothing is computed and the method still returns true.
            if (_logic.Parameters.ParametersDto.UseHourPackage && employeeParameters.HoursPackage && employee != null && schedule != null && workResume != null && employeeParameters != null)
            {
                try
                {
                    // The time part is dropped so that the day filter, the month bounds and the
                    // Date stored on a new record all start at midnight.
                    date = date.Date;
                    // Month bounds run from the first at 00:00:00 to one second before the next
                    // month; for 15 March that is 1 March 00:00:00 to 31 March 23:59:59.
                    DateTime startDate = new DateTime(date.Year, date.Month, 1);
                    DateTime endDate = startDate.AddMonths(1).AddSeconds(-1);
                    // These month records serve two purposes: finding today's record and, further
                    // down, summing the other days for the monthly caps and the available balance.
                    List<HourPackageResumeDto> listHourPackageDto = _logic.Database.GetHourPackageResumeListDto(new List<Guid> { employee.IdEmployees }, startDate, endDate);
                    // Keeps the records whose Date falls between midnight and
                    // SharedUtils.GetEndDay(date), i.e. the ones belonging to the day being
                    // processed.
                    var currentDayHourPackage = listHourPackageDto.Where(x => date <= x.Date && x.Date <= SharedUtils.GetEndDay(date)).ToList();

                    HourPackageResumeDto hourPackageDayResume;

                    // Only one record per day is kept: the first match is reused and any further
                    // matches are deleted from the database.
                    if (currentDayHourPackage.Count > 0)
                    {
                        hourPackageDayResume = currentDayHourPackage.FirstOrDefault();
                        if (currentDayHourPackage.Count > 1)
                        {
                            foreach (var item in currentDayHourPackage.Skip(1))
                            {
                                _logic.Database.DeleteHourPackageResumeDto(item.IdHoursPackageResume);
                            }
                        }
                    }
                    else
                    {
                        // The new record is flagged IsNew and is only inserted at the end if the
                        // computed value is not zero.
                        hourPackageDayResume = new HourPackageResumeDto() { IsNew = true };
                    }
                    if (hourPackageDayResume != null)
                    {
                        // A locked record is left exactly as it is; no recalculation, no table
                        // refresh.
                        if (hourPackageDayResume.Locked)
                        {
                            return true;
                        }

                        // tsEffective can grow later when absences whose reason adds to effective
                        // hours are processed. That reduces the shortfall used in the
                        // less-than-expected check and the time tested by the holiday fixed value.
                        TimeSpan tsEffective = workResume.FullEfectiveWorkHoursTimeSpan;
                        TimeSpan tsExpected = workResume.MinWorkHoursTimeSpan;

                        // The day counts as a holiday only if the work resume marks it as one and
                        // either holidays are not treated as normal days or the employee has no
                        // schedule that day.
                        bool holidays = (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule) && (workResume != null ? workResume.IsHoliday : VerifyHolidays(date, employee.IdEmployees.ToString()));


                        int minutesToUpdateMaxNegativeDay = employeeParameters.HourPackageMaxDayMinutesNegative;
                        int minutesToUpdateMaxNegativeMonth = employeeParameters.HourPackageMaxMonthMinutesNegative;
                        // The limits may be stored as positive numbers; they are turned negative
                        // so they can be compared with negative day values, e.g. 120 becomes -120.
                        if (minutesToUpdateMaxNegativeDay > 0) minutesToUpdateMaxNegativeDay *= -1;
                        if (minutesToUpdateMaxNegativeMonth > 0) minutesToUpdateMaxNegativeMonth *= -1;

                        // Month-exempt and week schedules are balanced over the whole period by
                        // their own routines, so the daily calculation below is skipped for them.
                        if (schedule.EmployeeHasSchedule)
                        {
                            if (schedule.MonthIsento)
                            {
                                return ResumePackageHoursMonth(employee, date, schedule, employeeParameters);
                            }
                            else if (schedule.WeekSchedule)
                            {
                                return ResumePackageHoursWeek(employee, date, schedule, employeeParameters);
                            }
                        }
                        else if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                        {
                            // A weekend day with no schedule takes its mode from the preceding
                            // Friday (Saturday minus one day, Sunday minus two). If Friday is
                            // month- or week-based, the weekend goes to that same routine, which
                            // receives the current day's schedule.
                            DateTime dt = date.DayOfWeek == DayOfWeek.Saturday ? date.AddDays(-1) : date.AddDays(-2);
                            var dicSchedule = GetSchedulesDictionary(employee.IdEmployees, dt.Date, SharedUtils.GetEndDay(dt), false);
                            if (dicSchedule.ContainsKey(dt.Date) && dicSchedule[dt.Date].EmployeeHasSchedule)
                            {
                                if (dicSchedule[dt.Date].MonthIsento || dicSchedule[dt.Date].WeekSchedule)
                                {
                                    if (dicSchedule[dt.Date].MonthIsento)
                                    {
                                        return ResumePackageHoursMonth(employee, date, schedule, employeeParameters);
                                    }
                                    else if (dicSchedule[dt.Date].WeekSchedule)
                                    {
                                        return ResumePackageHoursWeek(employee, date, schedule, employeeParameters);
                                    }
                                }
                            }
                        }

                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Calc package hours for employee: " + employee.Name + ", date: " + date.ToString("yyyy-MM-dd") + ", ID: " + employee.IdEmployees);

                        int valueToUpdate = 0;

                        // The day code comes from SharedUtils.GetDayOhWeek and takes the holiday
                        // flag into account; further down, "1" is handled as Sunday and "7" as
                        // Saturday.
                        string dayOfWeek = SharedUtils.GetDayOhWeek(holidays, date);


                        // Two separate lists control whether a day can add minutes (positive) or
                        // take them away (negative). A day in neither list keeps valueToUpdate at
                        // 0, and an existing record may then be reset to 0 below.
                        bool hourPackageListCintainsDayOfWeek = employeeParameters.HourPackageDayToUse.Contains(dayOfWeek);
                        bool hourPackageListCintainsDayOfWeekNegative = employeeParameters.HourPackageDayToUseNegative.Contains(dayOfWeek);
                        if (hourPackageListCintainsDayOfWeek || hourPackageListCintainsDayOfWeekNegative)
                        {
                            TimeSpan tsEffectiveExtraHours = workResume.ExtraHoursTimeSpan;
                            TimeSpan tsExtraNight = workResume.ExtraNightTimeSpan;
                            // With night work excluded, night extras are taken out of the extra
                            // hours and the result never goes below zero. For example, 90 extra
                            // minutes with 30 at night leaves 60; 30 extra with 40 at night leaves
                            // 0.
                            if (employeeParameters.HourPackageNotCountNightWork)
                            {
                                if (tsExtraNight >= tsEffectiveExtraHours)
                                    tsEffectiveExtraHours = TimeSpan.Zero;
                                else
                                    tsEffectiveExtraHours = tsEffectiveExtraHours.Subtract(tsExtraNight);
                            }

                            if (hourPackageListCintainsDayOfWeek)
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee work on this day. Total extra hours to process: " + tsEffectiveExtraHours.ToString(@"hh\:mm\:ss"));
                                // On a holiday with the full-day option, all effective minutes go
                                // to the package, not just the extra hours.
                                if (employeeParameters.HourPackageFullDayHoliday && holidays)
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "It's holiday, and option hourPackageFullDayHoliday is active!");
                                    valueToUpdate = (int)workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes;
                                }
                                else if (tsEffectiveExtraHours.TotalMinutes > 0)
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees made extra hours! Going to Package hours!");
                                    // On Sunday, with a separate Sunday rule, the value comes from
                                    // expected work time or a fixed amount rather than from the
                                    // extras. If none of the three Sunday options is set, the
                                    // value stays 0.
                                    if (dayOfWeek.Equals("1") && _logic.Parameters.ParametersDto.HourPackageDifferentValueSunday)
                                    {
                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Day of week sunday and have different value to Sunday!");
                                        if (_logic.Parameters.ParametersDto.HourPackageFullDaySunday)
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Add full day of work!");
                                            valueToUpdate = (int)workResume.MinWorkHoursTimeSpan.TotalMinutes;
                                        }
                                        else if (_logic.Parameters.ParametersDto.HourPackageHalfDaySunday)
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Add half day of work!");
                                            // Integer division rounds down, so 481 expected
                                            // minutes give 240.
                                            valueToUpdate = (int)workResume.MinWorkHoursTimeSpan.TotalMinutes / 2;

                                        }
                                        else if (_logic.Parameters.ParametersDto.HourPackageFixedValueSunday)
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Add fixed value of work!");
                                            valueToUpdate = _logic.Parameters.ParametersDto.HourPackageFixedValueSundayMinutes;
                                        }
                                    }
                                    else
                                    {
                                        // The fractional part of a minute is dropped by the int
                                        // cast; 90.8 minutes of extras count as 90.
                                        int minutesToUpdate = (int)tsEffectiveExtraHours.TotalMinutes;
                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Normal package hours, value to process: " + minutesToUpdate.ToString());


                                        // The first N extra minutes stay as paid extra hours and
                                        // only the rest goes to the package. With 150 extras and
                                        // N=60, 90 go to the package and the work resume's extras
                                        // are set to 60 and saved. At 60 extras or fewer, the
                                        // package gets 0 and the work resume is left unchanged.
                                        if (employeeParameters.HourPackageFirstToExtraHours > 0)
                                        {
                                            minutesToUpdate = minutesToUpdate - employeeParameters.HourPackageFirstToExtraHours;
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "First " + employeeParameters.HourPackageFirstToExtraHours + " minutes are for extra hours, remaining: " + minutesToUpdate);
                                            if (minutesToUpdate > 0)
                                            {
                                                valueToUpdate = minutesToUpdate;
                                                TimeSpan tsHourExtraHours = TimeSpan.FromMinutes(employeeParameters.HourPackageFirstToExtraHours);
                                                workResume.ExtraHoursTimeSpan = tsHourExtraHours;
                                                workResume.ExtraHoursToDisplay = tsHourExtraHours.ToString(@"hh\:mm");
                                                _logic.Database.UpdateWorkResumeDto(workResume);
                                            }
                                            else
                                            {
                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Does not remaining any value to package hours!");
                                                valueToUpdate = 0;
                                            }
                                        }
                                        else if (employeeParameters.HourPackageFirstToPackageHours > 0)
                                        {
                                            // The first N extra minutes go to the package and the
                                            // rest stay as extra hours. With 150 extras and N=60,
                                            // the package gets 60 and extras become 90. With 40
                                            // extras, the remainder is -20, so all 40 go to the
                                            // package and extras are set to zero.
                                            minutesToUpdate = minutesToUpdate - employeeParameters.HourPackageFirstToPackageHours;
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "First " + employeeParameters.HourPackageFirstToPackageHours + " minutes are for package hours, remaining: " + minutesToUpdate);
                                            if (minutesToUpdate > 0)
                                            {
                                                valueToUpdate = employeeParameters.HourPackageFirstToPackageHours;
                                                TimeSpan tsHourExtraHours = TimeSpan.FromMinutes(minutesToUpdate);
                                                workResume.ExtraHoursTimeSpan = tsHourExtraHours;
                                                workResume.ExtraHoursToDisplay = tsHourExtraHours.ToString(@"hh\:mm");
                                                _logic.Database.UpdateWorkResumeDto(workResume);
                                            }
                                            else
                                            {
                                                valueToUpdate = minutesToUpdate + employeeParameters.HourPackageFirstToPackageHours;
                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Does not remaining any value to extra hours!");
                                                workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
                                                workResume.ExtraHoursToDisplay = "00:00";
                                                _logic.Database.UpdateWorkResumeDto(workResume);
                                            }
                                        }
                                        else if (employeeParameters.HoursPackagePercent > 0)
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "First " + employeeParameters.HoursPackagePercent + " percent are for package hours!");
                                            // Splits the extras by percentage and truncates the
                                            // package share. With 150 minutes at 40%, the package
                                            // gets 60 and the work resume keeps 90 as extra hours,
                                            // which is saved.
                                            valueToUpdate = (int)((employeeParameters.HoursPackagePercent / 100.0) * minutesToUpdate);
                                            minutesToUpdate = minutesToUpdate - valueToUpdate;
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Value of packageHours: " + employeeParameters.HoursPackagePercent + ", value of extra hours: " + minutesToUpdate);
                                            TimeSpan tsHourExtraHours = TimeSpan.FromMinutes(minutesToUpdate);
                                            workResume.ExtraHoursTimeSpan = tsHourExtraHours;
                                            workResume.ExtraHoursToDisplay = tsHourExtraHours.ToString(@"hh\:mm");
                                            _logic.Database.UpdateWorkResumeDto(workResume);
                                        }
                                        else if (employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours > 0 && employeeParameters.HourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours.Contains(dayOfWeek))
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Only count " + employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours + " of each extra hours for package hours!");
                                            // Only the whole-hours component of the extras counts.
                                            // With 2:30 of extras and N=20, the package gets
                                            // 2*20=40 minutes and the extra hours themselves are
                                            // not changed.
                                            valueToUpdate = employeeParameters.HourPackageNumberOfMinutesToAccumulateForEachExtraHours * tsEffectiveExtraHours.Hours;
                                        }
                                        else if (employeeParameters.HourPackageOnlyUnroundedTimeOfExtraHoursCounts)
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Only remain unrounded extra hours counts for package hours!");
                                            // The extras are placed on a DateTime, so their
                                            // minutes and seconds can be rounded down to the
                                            // extra-hours block; the package then receives only
                                            // the part cut off by that rounding. Without rounding
                                            // enabled, dt equals the extras and the result is 0.
                                            DateTime dt = SharedUtils.GetMinimunDate().Add(tsEffectiveExtraHours);
                                            if (_logic.Parameters.ParametersDto.RoundExtraHours)
                                            {
                                                // The loop runs once for each block in an hour. Step
                                                // 0 moves minutes 1 to block-1 down to :00, and step
                                                // i moves minutes strictly between i*block and
                                                // (i+1)*block down to i*block, clearing the seconds
                                                // in both cases. With a 15-minute block, 1:37:20
                                                // becomes 1:30:00 and the package gets 7 minutes.
                                                int minutes = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);
                                                int cycle = 60 / minutes;
                                                for (int i = 0; i < cycle; i++)
                                                {
                                                    if (i == 0)
                                                    {
                                                        if (dt.Minute > 0 && dt.Minute < minutes)
                                                        {
                                                            dt = dt.AddMinutes(0 - dt.Minute);
                                                            dt = dt.AddSeconds(0 - dt.Second);
                                                        }
                                                    }
                                                    else if (dt.Minute > minutes * i && dt.Minute < minutes * (i + 1))
                                                    {
                                                        var x = dt.Minute;
                                                        dt = dt.AddMinutes((minutes * i) - x);
                                                        dt = dt.AddSeconds(0 - dt.Second);
                                                    }
                                                }

                                            }
                                            var tsProcess = tsEffectiveExtraHours.Subtract(dt.TimeOfDay);

                                            valueToUpdate = (int)tsProcess.TotalMinutes;
                                            // Guards against a rounded time above the extras,
                                            // which would give a negative package value.
                                            if (valueToUpdate < 0)
                                                valueToUpdate = 0;
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "All value to package hours!");
                                            valueToUpdate = (int)tsEffectiveExtraHours.TotalMinutes;
                                        }
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee does not have extra hours on this day");
                                }
                            }
                            else
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee does not have option to add positive value on this day");
                            }
                            // The negative side only applies to days on which the employee has a
                            // schedule; unscheduled days in the negative list get no discounts.
                            if (hourPackageListCintainsDayOfWeekNegative)
                            {

                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Check absences");
                                if (schedule.EmployeeHasSchedule)
                                {
                                    // The balance returned here is compared with each fault, early
                                    // exit or late to decide whether it can be discounted without
                                    // going below zero.
                                    int hourPackageTotal = GetTotalHourPackage(employee, date, listHourPackageDto,
                                        employeeParameters.HourPackageMaxMonthMinutes,
                                        employeeParameters.HourPackageMaxMonthPass,
                                        employeeParameters.HourPackageMaxQuarterPass,
                                        minutesToUpdateMaxNegativeMonth);

                                    // Set once any fault, early exit or late has been discounted.
                                    // When set, the less-than-expected check below is skipped, so
                                    // missing time already charged through an absence is not
                                    // charged a second time as a shortfall.
                                    bool updateValueToUpdate = false;
                                    if (listAbsencesOfDay != null && listAbsencesOfDay.Count > 0)
                                    {
                                        foreach (var absenceWithReason in listAbsencesOfDay)
                                        {
                                            // Absences without a loaded reason cannot be
                                            // classified, so they are ignored.
                                            if (absenceWithReason.Reason == null)
                                                continue;
                                            bool addToDiscount = false;
                                            // The absence length is taken from its Hours and
                                            // Minutes parts; 1 hour 20 gives 80 minutes.
                                            int minutesAbsence = absenceWithReason.Absence.Hours * 60 + absenceWithReason.Absence.Minutes;
                                            // Faults and early exits are only discounted when
                                            // automatic absence discounting is on. An absence as
                                            // long as the expected day or longer needs the
                                            // full-day permission, whatever the balance. A shorter
                                            // absence that exceeds the balance needs negative
                                            // balances to be allowed.
                                            if (absenceWithReason.Reason.IdReasons == Oids.idReasonsFault || absenceWithReason.Reason.IdReasons == Oids.idReasonsEarlyExit)
                                            {
                                                if (employeeParameters.HourPackageUseAutomaticallyAbsences)
                                                {
                                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Discount hours for the absence");
                                                    // Example: with 480 expected minutes, a 480-minute
                                                    // fault is a full-day absence, while a 470-minute
                                                    // fault is compared with the balance.
                                                    if ((int)workResume.MinWorkHoursTimeSpan.TotalMinutes <= minutesAbsence)
                                                    {
                                                        if (employeeParameters.HourPackagePermitDiscountFullDayOfAbsence)
                                                        {

                                                            addToDiscount = true;
                                                            updateValueToUpdate = true;

                                                        }
                                                    }
                                                    else if (minutesAbsence > hourPackageTotal)
                                                    {
                                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not enough package hours to discount! minutesAbsence: " + minutesAbsence + ", totalHoursPackage: " + hourPackageTotal);
                                                        if (employeeParameters.HoursPackageNegativeValues)
                                                        {
                                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is permited to have negative values, continue processing");

                                                            addToDiscount = true;
                                                            updateValueToUpdate = true;
                                                        }
                                                        else
                                                        {
                                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is not permited to have negative values, ignore justification");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        addToDiscount = true;
                                                        updateValueToUpdate = true;
                                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee has value to discount on absence");
                                                    }
                                                }
                                                else
                                                {
                                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not allow to automatic discount on absences");
                                                }
                                            }
                                            else if (absenceWithReason.Reason.IdReasons == Oids.idReasonsLate)
                                            {
                                                // Lates follow the same balance rule as faults, but
                                                // without the full-day case.
                                                if (employeeParameters.HourPackageUseAutomaticallyDelays)
                                                {
                                                    if (minutesAbsence > hourPackageTotal)
                                                    {
                                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not enough package hours to discount! minutesAbsence: " + minutesAbsence + ", totalHoursPackage: " + hourPackageTotal);
                                                        if (employeeParameters.HoursPackageNegativeValues)
                                                        {

                                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is permited to have negative values, continue processing");


                                                            addToDiscount = true;
                                                            updateValueToUpdate = true;
                                                        }
                                                        else
                                                        {
                                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Is not permited to have negative values, ignore justification");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        addToDiscount = true;
                                                        updateValueToUpdate = true;
                                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee has value to discount on lates");
                                                    }
                                                }
                                                else
                                                {
                                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not allow to automatic discount on lates");
                                                }
                                            }
                                            else if (absenceWithReason.Reason.DiscountFromPackageHours == 1)
                                            {
                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees have package hours absence that discount");
                                                valueToUpdate -= absenceWithReason.Absence.Hours * 60 + absenceWithReason.Absence.Minutes;
                                                if (absenceWithReason.Reason.AddToEffectiveHours == 1)
                                                {
                                                    tsEffective = tsEffective.Add(new TimeSpan(absenceWithReason.Absence.Hours, absenceWithReason.Absence.Minutes, 0));
                                                }
                                            }
                                            else
                                            {

                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees have justified absence that does not discount");
                                                if (absenceWithReason.Reason.AddToEffectiveHours == 1)
                                                {
                                                    tsEffective = tsEffective.Add(new TimeSpan(absenceWithReason.Absence.Hours, absenceWithReason.Absence.Minutes, 0));
                                                }
                                            }
                                            // A discounted absence is relabeled to the
                                            // hours-balance reason, both on the stored absence and
                                            // on the in-memory pair, and then persisted. Its
                                            // minutes are subtracted and the work resume's absence
                                            // info is recomputed from the whole day's list.
                                            if (addToDiscount)
                                            {
                                                absenceWithReason.Absence.Reason = Oids.idReasonsHoursBalance;
                                                absenceWithReason.Reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.IdReasons == Oids.idReasonsHoursBalance);
                                                _logic.Database.UpdateAbsenceDto(absenceWithReason.Absence);

                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Discount hours : " + minutesAbsence);
                                                valueToUpdate -= absenceWithReason.Absence.Hours * 60 + absenceWithReason.Absence.Minutes;
                                                UpdateAbsencesInfo(workResume, date, listAbsencesOfDay);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employees does not have absences");
                                    }


                                    // Runs only when shortfall discounting is permitted and no
                                    // fault, early exit or late was discounted above.
                                    if (employeeParameters.HourPackagePermitDiscountEffectiveWorkLessThanExpectedWork && !updateValueToUpdate)
                                    {
                                        Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Check if employee work less than expected");
                                        // These copies are only used for the log line below.
                                        TimeSpan tsExpected2 = tsExpected, tsEffective2 = tsEffective;
                                        Log.Debug(string.Format("tsExpected: {0}, tsEffective: {1}", tsExpected2.ToString(@"hh\:mm"), tsEffective2.ToString(@"hh\:mm")));


                                        if (tsExpected > tsEffective)
                                        {
                                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee work less than expected, discount from package hours");
                                            TimeSpan diff = tsExpected - tsEffective;

                                            bool ok = true;
                                            // MaxAbsencesWorkDays acts as a tolerance in minutes.
                                            // With 480 expected and 470 effective the gap is 10; a
                                            // 15-minute tolerance blocks the discount, while a
                                            // 20-minute gap would be discounted in full. A gap
                                            // exactly equal to the tolerance is discounted.
                                            if (_logic.Parameters.ParametersDto.MaxAbsencesWorkDays > 0)
                                            {
                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee has tolerance, check if greater");
                                                TimeSpan tolerance = TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.MaxAbsencesWorkDays);
                                                if (diff < tolerance)
                                                {
                                                    ok = false;
                                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Tolerance is greater, do not discount");
                                                }
                                            }
                                            if (ok)
                                            {
                                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Value to discount: " + (int)diff.TotalMinutes);
                                                valueToUpdate -= (int)diff.TotalMinutes;
                                            }
                                        }
                                    }

                                }
                            }
                            else
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Employee does not have option to add negative value on this day");
                            }
                            // On holidays the value is raised to the fixed amount once enough time
                            // has been worked; it is never lowered. With fixed 240, minimum 60, 90
                            // worked and a value of 100, the result is 240.
                            if (holidays && employeeParameters.HourPackageHolidayFixedValue > 0)
                            {
                                TimeSpan tsEffectiveTemp = tsEffective;
                                if (tsEffectiveTemp.TotalMinutes >= employeeParameters.HourPackageHolidayMinTimeToUseFixedValue && valueToUpdate < employeeParameters.HourPackageHolidayFixedValue)
                                {
                                    valueToUpdate = employeeParameters.HourPackageHolidayFixedValue;
                                }
                            }

                            // Holiday reason configurations add bonus minutes. The entry keyed by
                            // Guid.Empty is the default used when the employee is on vacation. For
                            // absences, only the first one whose reason has its own configuration
                            // adds its minutes.
                            if (holidays && _logic.AuxiliarTables.HourPackageReasonConfigurations != null && _logic.AuxiliarTables.HourPackageReasonConfigurations.Count > 0)
                            {
                                var hourPackageReasonConfiguration = _logic.AuxiliarTables.HourPackageReasonConfigurations.FirstOrDefault(x => x.IdReasons == Guid.Empty);
                                if (listAbsencesOfDay != null && listAbsencesOfDay.Count > 0)
                                {
                                    foreach (var absence in listAbsencesOfDay)
                                    {
                                        if (absence.Reason == null)
                                            continue;

                                        var hourPackageReasonConfigurationTemp = _logic.AuxiliarTables.HourPackageReasonConfigurations.FirstOrDefault(x => x.IdReasons == absence.Reason.IdReasons);
                                        if (hourPackageReasonConfigurationTemp != null)
                                        {
                                            valueToUpdate = valueToUpdate + hourPackageReasonConfigurationTemp.NumberMinutes;
                                            break;
                                        }
                                    }
                                }

                                if (hourPackageReasonConfiguration != null && workResume.IsOnVacancies)
                                {
                                    valueToUpdate = valueToUpdate + hourPackageReasonConfiguration.NumberMinutes;
                                }
                            }


                            // Multipliers apply only to positive values, and only the first
                            // matching rule is used: holiday, then Sunday, then Saturday, then the
                            // hourly tiers. Integer arithmetic truncates, so 100 minutes at 150%
                            // give 150, and 45 at 133% give 59.
                            if (valueToUpdate > 0)
                            {
                                if (holidays && employeeParameters.HourPackageHolidayPercentage > 0)
                                {
                                    valueToUpdate = valueToUpdate * employeeParameters.HourPackageHolidayPercentage / 100;
                                }
                                else if (dayOfWeek == "1" && employeeParameters.HourPackageDayToUse.Contains(dayOfWeek) && employeeParameters.HourPackageSundayPercentage > 0)
                                {
                                    valueToUpdate = valueToUpdate * employeeParameters.HourPackageSundayPercentage / 100;
                                }
                                else if (dayOfWeek == "7" && employeeParameters.HourPackageDayToUse.Contains(dayOfWeek) && employeeParameters.HourPackageSaturdayPercentage > 0)
                                {
                                    valueToUpdate = valueToUpdate * employeeParameters.HourPackageSaturdayPercentage / 100;
                                }
                                else if (employeeParameters.HourPackageFirstHourPercentage > 0 || employeeParameters.HourPackageSecondHourPercentage > 0 || employeeParameters.HourPackageThirdHourPercentage > 0)
                                {
                                    int valueToUpdateFH = 0;
                                    int valueToUpdateSH = 0;
                                    int valueToUpdateTH = 0;

                                    // Tiers are cut from the top down, so each tier only sees the
                                    // minutes left below it. Example with 150 minutes and
                                    // 150/175/200 percent: the third tier gets 30*200/100=60, the
                                    // second 60*175/100=105, the first 60*150/100=90, total 255. A
                                    // tier with a zero percentage leaves its minutes to the tier
                                    // below. Minutes left in the first hour count as they are when
                                    // the first-hour percentage is zero.
                                    if (valueToUpdate > 120 && employeeParameters.HourPackageThirdHourPercentage > 0)
                                    {
                                        valueToUpdateTH = valueToUpdate - 120;

                                        valueToUpdate = 120;

                                        valueToUpdateTH = valueToUpdateTH * employeeParameters.HourPackageThirdHourPercentage / 100;
                                    }

                                    if (valueToUpdate > 60 && employeeParameters.HourPackageSecondHourPercentage > 0)
                                    {
                                        valueToUpdateSH = valueToUpdate - 60;

                                        valueToUpdate = 60;

                                        valueToUpdateSH = valueToUpdateSH * employeeParameters.HourPackageSecondHourPercentage / 100;
                                    }

                                    if (valueToUpdate > 0)
                                    {
                                        valueToUpdateFH = valueToUpdate;

                                        if (employeeParameters.HourPackageFirstHourPercentage > 0)
                                            valueToUpdateFH = valueToUpdateFH * employeeParameters.HourPackageFirstHourPercentage / 100;
                                    }
                                    valueToUpdate = valueToUpdateFH + valueToUpdateSH + valueToUpdateTH;
                                }
                            }

                            // Sum of the other days this month that are approved, of the
                            // package-hours type and justified, using the manual total where one
                            // was entered. It feeds the monthly caps, and excluding the current
                            // date keeps a recalculation from counting its own previous value.
                            int monthValue = listHourPackageDto.Where(x => x.Approved
                                                                        && x.IdTypeHourPackageReal == Oids.idTypeHoursPackageRealPackageHours
                                                                        && x.JustificationByEmployee && x.Date != date).Sum(x => (int)(x.Manual ? x.TotalManual : x.Total));


                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "value To Update before conditions: " + valueToUpdate);

                            // Negative values are clamped first to the daily limit and then to the
                            // monthly limit. With a day limit of 60, -90 becomes -60. With a month
                            // setting of -300 and -280 already used, -60 becomes -300-(-280) =
                            // -20.
                            if (valueToUpdate < 0)
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Negative value, has to discount");
                                if (valueToUpdate < minutesToUpdateMaxNegativeDay && minutesToUpdateMaxNegativeDay < 0)
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to discount greater than the defined for the day!:   " + valueToUpdate + "  <  " + minutesToUpdateMaxNegativeDay);
                                    valueToUpdate = minutesToUpdateMaxNegativeDay;
                                }
                                // This check uses the stored setting directly, so it only applies
                                // when that setting is already negative.
                                if (valueToUpdate + monthValue < employeeParameters.HourPackageMaxMonthMinutesNegative && employeeParameters.HourPackageMaxMonthMinutesNegative < 0)
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to discount greater than the defined to the max of the month, valueToUpdate: " + valueToUpdate + " + monthValue: " + monthValue + "  >  " + employeeParameters.HourPackageMaxMonthMinutesNegative);
                                    valueToUpdate = employeeParameters.HourPackageMaxMonthMinutesNegative - monthValue;
                                }
                            }
                            else if (valueToUpdate >= employeeParameters.HourPackageMinDayMinutes)
                            {
                                if (_logic.Parameters.ParametersDto.HourPackageRoundValues)
                                {
                                    // Rounding works on blocks, using integer division for the
                                    // half-way point. With a 15-minute block and 52 minutes, the
                                    // remainder is 7: rounding down gives 45, rounding up gives
                                    // 60, and rounding to nearest gives 60 because 7 >= 15/2 = 7.
                                    // The daily and monthly caps are applied after rounding.
                                    int numberMinutesBlock = _logic.Parameters.ParametersDto.HourPackageRoundValuesBlock;
                                    int numberMinutesBlockAux = valueToUpdate % numberMinutesBlock;
                                    if (_logic.Parameters.ParametersDto.HourPackageRoundLower)
                                    {
                                        valueToUpdate -= numberMinutesBlockAux;
                                    }
                                    else if (_logic.Parameters.ParametersDto.HourPackageRoundHigher)
                                    {
                                        if (numberMinutesBlockAux > 0)
                                            valueToUpdate += numberMinutesBlock - numberMinutesBlockAux;
                                    }
                                    else if (_logic.Parameters.ParametersDto.HourPackageRoundUp)
                                    {
                                        if (numberMinutesBlockAux >= numberMinutesBlock / 2)
                                            valueToUpdate += numberMinutesBlock - numberMinutesBlockAux;
                                        else
                                            valueToUpdate -= numberMinutesBlockAux;
                                    }
                                }
                                // The daily cap applies only when configured above zero; with a
                                // cap of 120, a value of 150 becomes 120.
                                if (valueToUpdate > employeeParameters.HourPackageMaxDayMinutes && employeeParameters.HourPackageMaxDayMinutes > 0)
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to add greater than the defined for the day!:   " + valueToUpdate + "  >  " + employeeParameters.HourPackageMaxDayMinutes);
                                    valueToUpdate = employeeParameters.HourPackageMaxDayMinutes;
                                }
                                // The monthly cap leaves room only for what is left in the month.
                                // With a cap of 600 and 550 already used, 80 becomes 50; if the
                                // month is already over the cap, the result turns negative.
                                if (valueToUpdate + monthValue > employeeParameters.HourPackageMaxMonthMinutes && employeeParameters.HourPackageMaxMonthMinutes > 0)
                                {
                                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Minutes to add greater than the defined to the max of the month, valueToUpdate: " + valueToUpdate + " + monthValue: " + monthValue + "  >  " + employeeParameters.HourPackageMaxMonthMinutes);
                                    valueToUpdate = employeeParameters.HourPackageMaxMonthMinutes - monthValue;
                                }
                            }
                            else
                            {
                                valueToUpdate = 0;
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Not enough minutes to count to package hours!");
                            }
                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "value To Update after conditions: " + valueToUpdate);
                        }
                        else
                        {
                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "This day is not day of package hours");
                        }

                        // New records are only inserted for a non-zero value. Approval and the
                        // employee-justification flag come from the employee's settings, and the
                        // record is typed as package hours so it counts in the month sums above.
                        if (hourPackageDayResume.IsNew)
                        {
                            if (valueToUpdate != 0)
                            {
                                hourPackageDayResume.IdEmployee = employee.IdEmployees;
                                hourPackageDayResume.Total = valueToUpdate;
                                hourPackageDayResume.Date = date;
                                hourPackageDayResume.Day = date.Day;
                                hourPackageDayResume.Month = date.Month;
                                hourPackageDayResume.Year = date.Year;
                                hourPackageDayResume.Approved = employeeParameters.HoursPackageAutomaticallyApproved;
                                hourPackageDayResume.IdTypeHourPackageReal = Oids.idTypeHoursPackageRealPackageHours;
                                hourPackageDayResume.JustificationByEmployee = !employeeParameters.HourPackageNeedEmployeeJustification;
                                _logic.Database.AddHourPackageResumeDto(hourPackageDayResume);
                            }
                        }
                        else if (hourPackageDayResume.Total != valueToUpdate)
                        {
                            hourPackageDayResume.Total = valueToUpdate;
                            _logic.Database.UpdateHourPackageResumeDto(hourPackageDayResume);
                        }

                        // Package totals are refreshed on every daily path that reaches here,
                        // whether or not the record changed. Locked days and the month/week
                        // handoff skip this.
                        UpdateHoursPackageTable(employee, date, employeeParameters);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, and the method still returns true, so
                    // callers cannot detect a failed calculation from the return value.
                    Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "saveWorkResume: " + "if (_logic.Parameters.ParametersDto.DefaultHourPackage)  ", ex);
                }
            }

            // Also reached when the feature is off or an input is missing; nothing is written in
            // those cases.
            return true;
        }
    }
}
