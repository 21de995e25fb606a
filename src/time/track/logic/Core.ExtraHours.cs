/*
 * Splits one employee's extra hours for one day into typed extra-hour records, with each recorded
 * amount passed to AddExtraHoursDto. AddExtraHours first looks up the configured types in
 * typeExtraHoursList, then applies rules in a fixed order: day-off time on unscheduled
 * neighbouring days, holiday time on neighbouring days, whole-day holiday, Sunday or Saturday
 * types, monthly until-limit and after-limit quotas, night tiers, third and second hour tiers, the
 * day portion, and finally the first-hour or default type. A single running total,
 * totalExtraHoursToAdd, shrinks as each rule books hours, and most rules that absorb the whole
 * remainder end the method at once. Because earlier rules take hours before later ones see them,
 * reordering the blocks changes which type receives them. The method reads shared state from
 * _logic (parameters, database access, cloud flag) and calls HasEmployeeSchedule and
 * VerifyHolidays from the same partial class.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using time.track.logic.Dtos;
using time.track.utils;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Books the extra hours of one employee for one day. The code treats
        /// todayTimeMovementsList as chronological, reading index 0 as the first movement and the
        /// last index as the last one, and it reads schedule as describing the same day. A type
        /// missing from typeExtraHoursList disables its rule, and the hours fall through to the
        /// next rule.
        /// </summary>
        public void AddExtraHours(Guid idEmployees, DateTime date, TimeSpan extraHours, List<MovementDto> todayTimeMovementsList, EmployeeParameterSettings employeeParameters, ScheduleDto schedule, List<TypeExtraHourDto> typeExtraHoursList, bool isHoliday)
        {

            // Hours are handled as decimals from here on; a zero or negative result means there is
            // nothing to book, so the method ends before any lookup or database read.
            var totalExtraHoursToAdd = GetExtraHours(extraHours);
            if (totalExtraHoursToAdd <= 0)
            {
                return;
            }
            // The morning and night parts are used only by the no-schedule day-off branch and by
            // the night tiers further down; the other rules work on the running total alone.
            var (morningExtraHours, nightExtraHours) = GetExtraHoursDayAndNight(totalExtraHoursToAdd, todayTimeMovementsList, schedule, employeeParameters);
            // Each lookup yields null when that type is not configured; if an id appears twice,
            // only its first entry is used.
            var defaultTypeExtraHours = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursDefault);
            var typeExtraHoursFirstExtraHourDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursFirstExtraHour);
            var typeExtraHoursSecondExtraHourDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursSecondExtraHour);
            var typeExtraHoursThirdExtraHourDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursThirdExtraHour);
            var typeExtraHoursSaturdaysDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursSaturdays);
            var typeExtraHoursSundaysDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursSundays);
            var typeExtraHoursHolidaysDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursHolidays);
            var typeExtraHoursDayDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursDay);
            var typeExtraHoursNightDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursNight);
            var typeExtraHoursUntilLimitDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursUntilLimit);
            var typeExtraHoursAfterLimitDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursAfterLimit);
            var typeExtraHoursOnDayOffDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursOnDayOff);
            var typeExtraHoursFirstExtraHourNightDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursFirstExtraHourNight);
            var typeExtraHoursSecondExtraHourNightDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursSecondExtraHourNight);
            var typeExtraHoursOnDayOffNightDto = typeExtraHoursList.FirstOrDefault(x => x.IdTypeExtraHours == Oids.idTypeExtraHoursOnDayOffNight);

            // Day-off rule for scheduled days: when the parameter treats time before or after the
            // schedule as a day off, hours worked into an unscheduled neighbouring day are booked
            // as day-off hours before any other rule sees them. When this branch is entered, the
            // else branch is skipped and control falls through to the holiday rules with whatever
            // total remains.
            if (typeExtraHoursOnDayOffDto != null && schedule.EmployeeHasSchedule && _logic.Parameters.ParametersDto.TimeBeforeOrAfterScheduleAsDayOff && todayTimeMovementsList.Count > 0)
            {
                var firstMovementDate = todayTimeMovementsList[0].Date;
                var lastMovementDate = todayTimeMovementsList[todayTimeMovementsList.Count - 1].Date;
                // The first movement must lie before date's calendar day and before the scheduled
                // start, and the previous day must have no schedule; only the boolean result of
                // HasEmployeeSchedule is used.
                if (firstMovementDate < date.Date && firstMovementDate < schedule.StartEntryHourDate && !HasEmployeeSchedule(idEmployees.ToString(), date.AddDays(-1), out _, out _, out _))
                {
                    for (var i = 0; i < todayTimeMovementsList.Count; i++)
                    {
                        var movement = todayTimeMovementsList[i];
                        var movementDate = movement.Date;
                        // Only entry movements before the scheduled start open a span, and the
                        // span runs to the following movement, so an entry that is the final
                        // movement contributes nothing.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            var isEntryMovement = SharedUtils.IsEntryMovement(movement.MovimentType);
                            if (isEntryMovement)
                            {
                                if (i + 1 < todayTimeMovementsList.Count)
                                {
                                    var nextMovementDate = Convert.ToDateTime(todayTimeMovementsList[i + 1].Date);
                                    // The span is clamped at date so only its part before date
                                    // counts; with date at 00:00, an entry at 22:00 the evening
                                    // before followed by an exit at 02:00 gives 2.00 hours.
                                    if (nextMovementDate > date)
                                    {
                                        nextMovementDate = date;
                                    }
                                    var timeSpan = nextMovementDate - movementDate;
                                    var extrasHours = Math.Round((decimal)timeSpan.TotalHours, 2);
                                    if (extrasHours > 0)
                                    {
                                        // A span never takes more than what is left of the total,
                                        // so the hours booked by this loop cannot exceed it.
                                        if (extrasHours > totalExtraHoursToAdd)
                                        {
                                            extrasHours = totalExtraHoursToAdd;
                                        }
                                        // These hours are booked against schedule.Date, with date
                                        // passed as the second date argument.
                                        AddExtraHoursDto(idEmployees, schedule.Date, date, extrasHours, typeExtraHoursOnDayOffDto.IdTypeExtraHours, typeExtraHoursOnDayOffDto.IdTypeExtraHoursByCountry);
                                        // Once the running total reaches zero nothing is left for
                                        // later rules, so the method ends.
                                        totalExtraHoursToAdd -= extrasHours;
                                        if (totalExtraHoursToAdd <= 0)
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Mirror case at the other end of the day: the last movement lies past the end of
                // date's calendar day and past the scheduled stop, and the next day has no
                // schedule.
                if (lastMovementDate > date.Date.AddDays(1).AddSeconds(-1) && lastMovementDate > schedule.StopExitHourDate)
                {
                    var nextDay = date.AddDays(1);
                    if (!HasEmployeeSchedule(idEmployees.ToString(), nextDay, out _, out _, out _))
                    {
                        // Walks backwards so spans are taken from the latest exits first, each
                        // closing an exit after the scheduled stop; an exit at index 0 has no
                        // preceding movement and is skipped.
                        for (var i = todayTimeMovementsList.Count - 1; i >= 0; i--)
                        {
                            var movement = todayTimeMovementsList[i];
                            var movementDate = movement.Date;
                            if (movementDate > schedule.StopExitHourDate)
                            {
                                var isExitMovement = SharedUtils.IsExitMovement(movement.MovimentType);
                                if (isExitMovement)
                                {
                                    if (i - 1 >= 0)
                                    {
                                        var previousMovementDate = todayTimeMovementsList[i - 1].Date;
                                        // The span start is raised to nextDay so only the part
                                        // after it counts; with date at 00:00, a previous movement
                                        // at 23:00 and an exit at 03:00 the next morning give 3.00
                                        // hours.
                                        if (previousMovementDate < nextDay)
                                        {
                                            previousMovementDate = nextDay;
                                        }
                                        var timeSpan = movementDate - previousMovementDate;
                                        var extrasHours = Math.Round((decimal)timeSpan.TotalHours, 2);
                                        if (extrasHours > 0)
                                        {
                                            if (extrasHours > totalExtraHoursToAdd)
                                            {
                                                extrasHours = totalExtraHoursToAdd;
                                            }
                                            // Booked against nextDay, the unscheduled day on which
                                            // these hours fell.
                                            AddExtraHoursDto(idEmployees, nextDay, date, extrasHours, typeExtraHoursOnDayOffDto.IdTypeExtraHours, typeExtraHoursOnDayOffDto.IdTypeExtraHoursByCountry);
                                            totalExtraHoursToAdd -= extrasHours;
                                            if (totalExtraHoursToAdd <= 0)
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            else
            {
                // Without a schedule the whole day counts as a day off, provided either day-off
                // type exists.
                if (typeExtraHoursOnDayOffDto != null || typeExtraHoursOnDayOffNightDto != null)
                {
                    if (!schedule.EmployeeHasSchedule)
                    {
                        // Night hours go to the night day-off type first when it exists; zeroing
                        // nightExtraHours keeps them out of the sum below.
                        if (typeExtraHoursOnDayOffNightDto != null && nightExtraHours > 0)
                        {
                            AddExtraHoursDto(idEmployees, date, date, nightExtraHours, typeExtraHoursOnDayOffNightDto.IdTypeExtraHours, typeExtraHoursOnDayOffNightDto.IdTypeExtraHoursByCountry);
                            nightExtraHours = default;
                        }
                        // Morning hours plus any night hours the night type did not take go to the
                        // plain day-off type; morning 1.5 and night 2 with both types present give
                        // 2 night day-off hours and 1.5 day-off hours.
                        totalExtraHoursToAdd = morningExtraHours + nightExtraHours;
                        if (typeExtraHoursOnDayOffDto != null && totalExtraHoursToAdd > 0)
                        {
                            AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursOnDayOffDto.IdTypeExtraHours, typeExtraHoursOnDayOffDto.IdTypeExtraHoursByCountry);
                        }
                        // The method ends here even when the plain day-off type is missing, so in
                        // that case the morning hours are not booked under any type.
                        return;
                    }
                }
            }

            // Holiday rule with the same shape as the day-off rule, but gated on VerifyHolidays
            // for the neighbouring days and booking under the holiday type on date. It can run
            // after the day-off rule, working on whatever that rule left.
            if (typeExtraHoursHolidaysDto != null && schedule.EmployeeHasSchedule && _logic.Parameters.ParametersDto.TimeBeforeOrAfterScheduleAsDayOff && todayTimeMovementsList.Count > 0)
            {
                // Despite the variable names, these hold the VerifyHolidays results for the
                // previous and the next day.
                var previousDayHasSchedule = VerifyHolidays(date.AddDays(-1), idEmployees.ToString());
                var nextDayHasSchedule = VerifyHolidays(date.AddDays(1), idEmployees.ToString());

                var firstMovement = todayTimeMovementsList[0];
                var lastMovement = todayTimeMovementsList[todayTimeMovementsList.Count - 1];

                var firstMovementDate = firstMovement.Date;
                var lastMovementDate = lastMovement.Date;

                // Applies only when VerifyHolidays holds for the previous day, the first movement
                // lies before date's calendar day and before the scheduled start, and the previous
                // day has no schedule.
                if (previousDayHasSchedule && firstMovementDate < date.Date && firstMovementDate < schedule.StartEntryHourDate)
                {
                    if (!HasEmployeeSchedule(idEmployees.ToString(), date.AddDays(-1), out _, out _, out _))
                    {
                        for (var i = 0; i < todayTimeMovementsList.Count; i++)
                        {
                            var movement = todayTimeMovementsList[i];
                            var movementDate = movement.Date;
                            if (movementDate < schedule.StartEntryHourDate)
                            {
                                var isEntryMovement = SharedUtils.IsEntryMovement(movement.MovimentType);
                                if (isEntryMovement)
                                {
                                    if (i + 1 < todayTimeMovementsList.Count)
                                    {
                                        var nextMovementDate = Convert.ToDateTime(todayTimeMovementsList[i + 1].Date);
                                        // Same clamp at date as in the day-off rule, so only the
                                        // part of each span before date counts.
                                        if (nextMovementDate > date)
                                        {
                                            nextMovementDate = date;
                                        }
                                        var timeSpan = nextMovementDate - movementDate;
                                        var extrasHours = Math.Round((decimal)timeSpan.TotalHours, 2);

                                        if (extrasHours > 0)
                                        {
                                            if (extrasHours > totalExtraHoursToAdd)
                                            {
                                                extrasHours = totalExtraHoursToAdd;
                                            }
                                            // Unlike the day-off rule, these hours are booked on
                                            // date rather than on schedule.Date.
                                            AddExtraHoursDto(idEmployees, date, date, extrasHours, typeExtraHoursHolidaysDto.IdTypeExtraHours, typeExtraHoursHolidaysDto.IdTypeExtraHoursByCountry);
                                            totalExtraHoursToAdd -= extrasHours;
                                            if (totalExtraHoursToAdd <= 0)
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // End-of-day counterpart: requires VerifyHolidays for the next day, a last
                // movement past the end of date's calendar day and past the scheduled stop, and no
                // schedule on the next day.
                if (nextDayHasSchedule && lastMovementDate > date.Date.AddDays(1).AddSeconds(-1) && lastMovementDate > schedule.StopExitHourDate)
                {
                    var nextDay = date.AddDays(1);
                    if (!HasEmployeeSchedule(idEmployees.ToString(), nextDay, out _, out _, out _))
                    {
                        for (var i = todayTimeMovementsList.Count - 1; i >= 0; i--)
                        {
                            var movement = todayTimeMovementsList[i];
                            var movementDate = movement.Date;
                            if (movementDate > schedule.StopExitHourDate)
                            {
                                var isExitMovement = SharedUtils.IsExitMovement(movement.MovimentType);
                                if (isExitMovement)
                                {
                                    if (i - 1 >= 0)
                                    {
                                        var previousMovementDate = todayTimeMovementsList[i - 1].Date;
                                        // The span start is raised to nextDay as in the day-off
                                        // rule, but the result is still booked on date.
                                        if (previousMovementDate < nextDay)
                                        {
                                            previousMovementDate = nextDay;
                                        }
                                        var timeSpan = movementDate - previousMovementDate;
                                        var extrasHours = Math.Round((decimal)timeSpan.TotalHours, 2);

                                        if (extrasHours > 0)
                                        {
                                            if (extrasHours > totalExtraHoursToAdd)
                                            {
                                                extrasHours = totalExtraHoursToAdd;
                                            }
                                            AddExtraHoursDto(idEmployees, date, date, extrasHours, typeExtraHoursHolidaysDto.IdTypeExtraHours, typeExtraHoursHolidaysDto.IdTypeExtraHoursByCountry);
                                            totalExtraHoursToAdd -= extrasHours;
                                            if (totalExtraHoursToAdd <= 0)
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Holiday and weekend rules put the entire remaining total under one type and end the
            // method, unless the matching goes-normal parameter is set and the employee has a
            // schedule; in that case the hours continue to the quota and tier rules.
            if (isHoliday)
            {
                // The condition reduces to: goes-normal is off, or the employee has no schedule. A
                // holiday with goes-normal on and a schedule skips this block, while the same
                // holiday without a schedule books everything as holiday hours.
                if (typeExtraHoursHolidaysDto != null && (!_logic.Parameters.ParametersDto.ExtraHoursOnHolidaysGoesNormal || (_logic.Parameters.ParametersDto.ExtraHoursOnHolidaysGoesNormal && !schedule.EmployeeHasSchedule)))
                {
                    if (totalExtraHoursToAdd > 0)
                    {
                        AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursHolidaysDto.IdTypeExtraHours, typeExtraHoursHolidaysDto.IdTypeExtraHoursByCountry);
                    }
                    // The return happens even when the total is already zero, so later rules never
                    // run for a matching holiday.
                    return;
                }
            }
            else
            {
                // Only Sunday and Saturday have their own types; other weekdays, and weekend days
                // whose type is missing or whose goes-normal case applies, leave through break.
                switch (date.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        if (typeExtraHoursSundaysDto != null)
                        {
                            if (!_logic.Parameters.ParametersDto.ExtraHoursOnSundayGoesNormal || (_logic.Parameters.ParametersDto.ExtraHoursOnSundayGoesNormal && !schedule.EmployeeHasSchedule))
                            {
                                if (totalExtraHoursToAdd > 0)
                                {
                                    AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursSundaysDto.IdTypeExtraHours, typeExtraHoursSundaysDto.IdTypeExtraHoursByCountry);
                                }
                                return;
                            }
                        }
                        break;

                    case DayOfWeek.Saturday:
                        if (typeExtraHoursSaturdaysDto != null)
                        {
                            if (!_logic.Parameters.ParametersDto.ExtraHoursOnSaturdayGoesNormal || (_logic.Parameters.ParametersDto.ExtraHoursOnSaturdayGoesNormal && !schedule.EmployeeHasSchedule))
                            {
                                if (totalExtraHoursToAdd > 0)
                                {
                                    AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursSaturdaysDto.IdTypeExtraHours, typeExtraHoursSaturdaysDto.IdTypeExtraHoursByCountry);
                                }
                                return;
                            }
                        }
                        break;
                }
            }

            // Monthly quota: hours are booked under the until-limit type until the employee's
            // period total reaches NumberHours; a NumberHours of zero or less disables the rule.
            if (typeExtraHoursUntilLimitDto != null)
            {
                var numberHours = typeExtraHoursUntilLimitDto.NumberHours;
                if (numberHours > 0)
                {
                    decimal employeeExtraHours = 0;
                    // The period starts on the configured processing day of date's month, moved
                    // back one month when that day is still ahead. With day 21, a date of 10 March
                    // gives 21 February and a date of 25 March gives 21 March. The configured day
                    // must exist in date's month, or the DateTime constructor throws.
                    var firstDateMonth = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);
                    if (firstDateMonth > date)
                    {
                        firstDateMonth = firstDateMonth.AddMonths(-1);
                    }
                    // Reads the quantities already booked from the period start to one second
                    // before date's calendar day, so the current day is excluded.
                    var employeeTotalExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployees.ToString(), firstDateMonth, date.Date.AddSeconds(-1), "20bc091b-dfce-43d9-b09d-d45a989ff211");
                    for (var i = 0; i < employeeTotalExtraHours.Rows.Count; i++)
                    {
                        // The sum is rounded to two decimals after each row, the same precision
                        // used for the spans computed above.
                        employeeExtraHours += SharedUtils.GetDecimal(employeeTotalExtraHours.Rows[i]["quantity"]);
                        employeeExtraHours = Math.Round(employeeExtraHours, 2);
                    }
                    // Once the period total has reached the limit, nothing is booked here and the
                    // whole remainder moves on to the after-limit check.
                    if (employeeExtraHours < numberHours)
                    {
                        // When the new hours would cross the limit, only the headroom is booked:
                        // limit 10, 8 already booked and 3 to add give 2 until-limit hours and
                        // leave 1 for the rules below.
                        if (employeeExtraHours + totalExtraHoursToAdd > numberHours)
                        {
                            var newExtraHours = numberHours - employeeExtraHours;
                            if (newExtraHours > 0)
                            {
                                AddExtraHoursDto(idEmployees, date, date, newExtraHours, typeExtraHoursUntilLimitDto.IdTypeExtraHours, typeExtraHoursUntilLimitDto.IdTypeExtraHoursByCountry);
                            }
                            totalExtraHoursToAdd -= newExtraHours;
                        }
                        else
                        {
                            if (totalExtraHoursToAdd > 0)
                            {
                                AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursUntilLimitDto.IdTypeExtraHours, typeExtraHoursUntilLimitDto.IdTypeExtraHoursByCountry);
                            }
                            // When everything fits under the limit, the whole total is booked here
                            // and the method ends.
                            return;
                        }
                    }
                }
            }

            // After-limit rule: once the period total has reached NumberHours, all remaining hours
            // go to this type and the method ends; otherwise they continue to the tier rules.
            if (typeExtraHoursAfterLimitDto != null)
            {
                var numberHours = typeExtraHoursAfterLimitDto.NumberHours;
                if (numberHours > 0)
                {
                    double employeeExtraHours = 0;
                    var firstDateMonth = new DateTime(date.Year, date.Month, _logic.Parameters.ParametersDto.FirstDayOfProcessingExtraHoursUntilAndAfterLimit);
                    if (firstDateMonth > date)
                    {
                        firstDateMonth = firstDateMonth.AddMonths(-1);
                    }
                    // Unlike the until-limit query, this period ends at date itself, and the sum
                    // is kept as a double before it is compared with NumberHours.
                    var employeeTotalExtraHours = _logic.DbMethods.GetEmployeeDatePeriodExtraHours(idEmployees.ToString(), firstDateMonth, date, "20bc091b-dfce-43d9-b09d-d45a989ff211");
                    for (var i = 0; i < employeeTotalExtraHours.Rows.Count; i++)
                    {
                        employeeExtraHours += SharedUtils.GetDouble(employeeTotalExtraHours.Rows[i]["quantity"]);
                        employeeExtraHours = Math.Round(employeeExtraHours, 2);
                    }
                    if (employeeExtraHours >= numberHours)
                    {
                        if (totalExtraHoursToAdd > 0)
                        {
                            AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursAfterLimitDto.IdTypeExtraHours, typeExtraHoursAfterLimitDto.IdTypeExtraHoursByCountry);
                        }
                        return;
                    }
                }
            }

            // The night value before tiering is kept so that only the night hours actually booked
            // below are taken off the running total.
            var nightExtraHoursBeforeTiers = nightExtraHours;
            if (nightExtraHours > 0)
            {
                if (typeExtraHoursNightDto != null || typeExtraHoursFirstExtraHourNightDto != null || typeExtraHoursSecondExtraHourNightDto != null)
                {
                    // With no morning hours, the first night hour goes to the first-night type and
                    // anything beyond it to the second-night type; night 2.5 gives 1.5
                    // second-night hours and then 1.0 first-night hour.
                    if (morningExtraHours == 0)
                    {
                        if (nightExtraHours > 1)
                        {
                            if (typeExtraHoursSecondExtraHourNightDto != null)
                            {
                                var secondExtraHourNight = nightExtraHours - 1;
                                if (secondExtraHourNight > 0)
                                {
                                    AddExtraHoursDto(idEmployees, date, date, secondExtraHourNight, typeExtraHoursSecondExtraHourNightDto.IdTypeExtraHours, typeExtraHoursSecondExtraHourNightDto.IdTypeExtraHoursByCountry);
                                }
                                nightExtraHours -= secondExtraHourNight;
                            }
                        }
                        if (nightExtraHours > 0)
                        {
                            if (typeExtraHoursFirstExtraHourNightDto != null)
                            {
                                AddExtraHoursDto(idEmployees, date, date, nightExtraHours, typeExtraHoursFirstExtraHourNightDto.IdTypeExtraHours, typeExtraHoursFirstExtraHourNightDto.IdTypeExtraHoursByCountry);
                                nightExtraHours = default;
                            }
                        }
                    }
                    else
                    {
                        // With morning hours present, the first hour is counted from the morning
                        // side, so the second-night tier takes the combined time past one hour;
                        // night 1.5 and morning 0.25 give 0.75 second-night hours and leave 0.75
                        // night hours.
                        if (nightExtraHours + morningExtraHours > 1)
                        {
                            if (typeExtraHoursSecondExtraHourNightDto != null)
                            {
                                var secondExtraHourNight = nightExtraHours + morningExtraHours - 1;
                                if (secondExtraHourNight > 0)
                                {
                                    AddExtraHoursDto(idEmployees, date, date, secondExtraHourNight, typeExtraHoursSecondExtraHourNightDto.IdTypeExtraHours, typeExtraHoursSecondExtraHourNightDto.IdTypeExtraHoursByCountry);
                                }
                                nightExtraHours -= secondExtraHourNight;
                            }
                        }
                        if (nightExtraHours > 0)
                        {
                            // The first-night type gets only the share of the first hour that
                            // morning hours did not fill; with morning 0.25 it receives 0.75,
                            // taken from the remaining night hours.
                            if (typeExtraHoursFirstExtraHourNightDto != null && morningExtraHours < 1)
                            {
                                var firstExtraHourNight = 1 - morningExtraHours;
                                AddExtraHoursDto(idEmployees, date, date, firstExtraHourNight, typeExtraHoursFirstExtraHourNightDto.IdTypeExtraHours, typeExtraHoursFirstExtraHourNightDto.IdTypeExtraHoursByCountry);
                                nightExtraHours -= firstExtraHourNight;
                            }
                        }
                    }
                    // Night hours not placed in either tier, for example when a tier type is
                    // missing, go to the general night type if it exists; otherwise they stay in
                    // nightExtraHours and so remain part of the total.
                    if (nightExtraHours > 0)
                    {
                        if (typeExtraHoursNightDto != null)
                        {
                            AddExtraHoursDto(idEmployees, date, date, nightExtraHours, typeExtraHoursNightDto.IdTypeExtraHours, typeExtraHoursNightDto.IdTypeExtraHoursByCountry);
                            nightExtraHours = default;
                        }
                    }
                }

            }
            // Removes from the running total only the night hours booked above; if night was 2.5
            // and all of it was booked, the total drops by 2.5, while unbooked night hours stay
            // for the day tiers.
            totalExtraHoursToAdd -= nightExtraHoursBeforeTiers - nightExtraHours;

            // Day tiers are filled from the top: a total of 3.5 gives 1.5 third-hour hours, then 1
            // second-hour hour, leaving 1 for the day, first-hour or default type. Without the
            // third type, the second type takes everything above one hour.
            if (totalExtraHoursToAdd > 2)
            {
                if (typeExtraHoursThirdExtraHourDto != null)
                {
                    var thirdExtraHour = totalExtraHoursToAdd - 2;
                    if (thirdExtraHour > 0)
                    {
                        AddExtraHoursDto(idEmployees, date, date, thirdExtraHour, typeExtraHoursThirdExtraHourDto.IdTypeExtraHours, typeExtraHoursThirdExtraHourDto.IdTypeExtraHoursByCountry);
                    }
                    totalExtraHoursToAdd -= thirdExtraHour;
                }
            }
            if (totalExtraHoursToAdd > 1)
            {
                if (typeExtraHoursSecondExtraHourDto != null)
                {
                    var secondExtraHour = totalExtraHoursToAdd - 1;
                    if (secondExtraHour > 0)
                    {
                        AddExtraHoursDto(idEmployees, date, date, secondExtraHour, typeExtraHoursSecondExtraHourDto.IdTypeExtraHours, typeExtraHoursSecondExtraHourDto.IdTypeExtraHoursByCountry);
                    }
                    totalExtraHoursToAdd -= secondExtraHour;
                }
            }

            // The day type takes the part of the remainder worked before the employee's
            // night-shift start, measured from the last movement of the day.
            if (typeExtraHoursDayDto != null)
            {
                try
                {
                    // Without movements there is no cut point, and the method ends without booking
                    // the remainder under the first-hour or default type.
                    if (todayTimeMovementsList == null || todayTimeMovementsList.Count == 0)
                    {
                        return;
                    }
                    var cutMovement = todayTimeMovementsList[todayTimeMovementsList.Count - 1];
                    // The last movement's time comes from GetCorrectMovementDate under the
                    // ignore-seconds parameter, so it is compared in the same form used elsewhere
                    // for movements.
                    var cutMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, cutMovement);
                    var startNightShiftHour = employeeParameters.ExtraHourNightShift.TimeOfDay;
                    // The night-shift start is taken as a time of day only and applied to date's
                    // calendar day.
                    var lastLimitNightShift = new DateTime(date.Year, date.Month, date.Day).Add(startNightShiftHour);
                    // If the last movement is at or before the night-shift start, the whole
                    // remainder is day time and the method ends.
                    if (cutMovementDate <= lastLimitNightShift)
                    {
                        if (totalExtraHoursToAdd > 0)
                        {
                            AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursDayDto.IdTypeExtraHours, typeExtraHoursDayDto.IdTypeExtraHoursByCountry);
                        }
                        return;
                    }

                    // Otherwise the time past the night-shift start is taken off: remainder 1.0,
                    // start 22:00 and last movement 22:30 give 0.5 day hours and leave 0.5 for the
                    // types below. If the time past the start is at least the remainder, nothing
                    // is booked here.
                    var timeSpan = cutMovementDate - lastLimitNightShift;
                    var newExtraHoursDay = totalExtraHoursToAdd - Math.Round((decimal)timeSpan.TotalHours, 2);
                    if (newExtraHoursDay > 0)
                    {
                        AddExtraHoursDto(idEmployees, date, date, newExtraHoursDay, typeExtraHoursDayDto.IdTypeExtraHours, typeExtraHoursDayDto.IdTypeExtraHoursByCountry);
                        totalExtraHoursToAdd -= newExtraHoursDay;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in this step is only logged, prefixed by the client id in cloud
                    // mode; the method then continues to the first-hour or default type with
                    // whatever total is left.
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error process daily extra hours: " + ex.Message, ex);
                }
            }
            // The first-hour type takes precedence over the default type; only one of them
            // receives the remainder, and the method ends either way.
            if (typeExtraHoursFirstExtraHourDto != null)
            {
                if (totalExtraHoursToAdd > 0)
                {
                    AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, typeExtraHoursFirstExtraHourDto.IdTypeExtraHours, typeExtraHoursFirstExtraHourDto.IdTypeExtraHoursByCountry);
                }
                return;
            }
            else if (defaultTypeExtraHours != null)
            {
                if (totalExtraHoursToAdd > 0)
                {
                    AddExtraHoursDto(idEmployees, date, date, totalExtraHoursToAdd, defaultTypeExtraHours.IdTypeExtraHours, defaultTypeExtraHours.IdTypeExtraHoursByCountry);
                }
                return;
            }
            // Reached only when neither the first-hour nor the default type is configured; the
            // remaining hours are logged and not booked.
            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "There are " + totalExtraHoursToAdd + " extraHours that not be contabelized for employee " + idEmployees + " on day " + Utils.DateTimeToString(date) + "!");
        }
    }
}
