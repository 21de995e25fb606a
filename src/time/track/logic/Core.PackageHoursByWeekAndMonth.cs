/*
 * Computes hour-package balances for one employee: minutes worked beyond a required minimum, per
 * week or per month, and rolls them into a stored monthly balance. ResumePackageHoursWeek and
 * ResumePackageHoursMonth first load the period's resume, absence and work-resume rows. They lower
 * the required minimum for days the employee did not owe, zero the per-day resume totals, and
 * store one resume row dated at the period's last second. Each then calls UpdateHoursPackageTable,
 * which adds last month's capped balance, the month's approved resume totals and manual
 * adjustments, and saves the month's balance row. The remaining methods fill absence descriptions
 * on a day's work resume and resolve holidays.
 */
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Gets list of absences from employee card and updates table WorkResume (where the hour balance of the card is saved) with number of hours, minutes and reason of the absence.
        /// </summary>
        /// <param name="workResume">WorkResume data</param>
        /// <param name="date">Date</param>
        /// <param name="listAbsencesOfDay">List of absences for the employee and for the day</param>
        public void UpdateAbsencesInfo(Dtos.WorkResumeDto workResume, DateTime date, List<Dtos.AbsenceWithReasonDto> listAbsencesOfDay)
        {
            // Only absences that have a reason and are approved both ways are listed, joined with
            // " | "; with Hours 1 and Minutes 5 the entry reads "Name - 01:05".
            workResume.AbsenceDescription = string.Join(" | ", listAbsencesOfDay.Where(a => a.Reason != null && a.Absence.Approved && a.Absence.ApprovedBySuperior).Select(a => string.Format("{0} - {1:D2}:{2:D2}", a.Reason.Name, a.Absence.Hours, a.Absence.Minutes)));
            // Same filter and time format as the plain description, with the absence comments
            // appended in parentheses.
            workResume.AbsenceDescriptionDetails = string.Join(" | ", listAbsencesOfDay.Where(a => a.Reason != null && a.Absence.Approved && a.Absence.ApprovedBySuperior).Select(a => string.Format("{0} - {1:D2}:{2:D2} ({3})", a.Reason.Name, a.Absence.Hours, a.Absence.Minutes, a.Absence.Comments)));
            workResume.AbsenceDescriptionCode = string.Join(" | ", listAbsencesOfDay.Where(a => a.Reason != null && a.Absence.Approved && a.Absence.ApprovedBySuperior).Select(a => a.Reason.Code + " - " + a.Reason.Name));
            workResume.AbsenceDescriptionOnlyName = string.Join(" | ", listAbsencesOfDay.Where(a => a.Reason != null && a.Absence.Approved && a.Absence.ApprovedBySuperior).Select(a => a.Reason.Name));
            // An empty movement list is passed, so only the absences and the date are available to
            // DetermineColors here.
            DetermineColors(listAbsencesOfDay, workResume, date, new List<Dtos.MovementDto>());
            // Unlike the descriptions above, the fault flag does not check approval: any absence
            // whose reason counts as a system fault (with the false flag) sets it.
            workResume.Fault = listAbsencesOfDay.Where(x => x.Reason != null && global::SharedUtils.IsSystemFault(x.Reason.IdReasons, false)).Count() > 0;
            // Runs after every description and flag is set, so the update stores them all at once.
            _logic.Database.UpdateWorkResumeDto(workResume);
        }

        /// <summary>
        /// Returns the day of the week and if employee doesn't have schedule and date is a holiday the day returned is 'Holiday'
        /// </summary>
        /// <param name="idEmployees"></param>
        /// <param name="date"></param>
        /// <returns>Day of week</returns>
        public string GetDayOfWeek(Guid idEmployees, DateTime date)
        {
            // The holiday flag is passed only when the HolidayAsNormalDayIfEmployeeHasSchedule
            // parameter is off and the date is a holiday for the employee. The returned label is
            // what the hour-package methods match against HourPackageDayToUse.
            return global::SharedUtils.GetDayOhWeek(_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule == false &&
                VerifyHolidays(date, idEmployees), date);
        }

        /// <summary>
        /// Updates hours package resume
        /// </summary>
        /// <param name="employee">Employee</param>
        /// <param name="date">Day of the week updated</param>
        /// <param name="schedule">Schedule</param>
        /// <param name="employeeParameters">Employee parameters</param>
        /// <returns>sucess</returns>
        public bool ResumePackageHoursWeek(Dtos.EmployeeDto employee, DateTime date, Dtos.ScheduleDto schedule, Dtos.EmployeeParameterSettings employeeParameters)
        {
            // Day bounds of the given date, later widened to the whole Monday–Sunday week.
            DateTime dateinitial = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            DateTime dateEnd = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
            // Shifts the bounds to Monday 00:00:00 and Sunday 23:59:59 of the week that holds
            // date; a Wednesday the 10th gives Monday the 8th to Sunday the 14th.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    dateinitial = dateinitial.AddDays(0);
                    dateEnd = dateEnd.AddDays(6);
                    break;
                case DayOfWeek.Tuesday:
                    dateinitial = dateinitial.AddDays(-1);
                    dateEnd = dateEnd.AddDays(5);
                    break;
                case DayOfWeek.Wednesday:
                    dateinitial = dateinitial.AddDays(-2);
                    dateEnd = dateEnd.AddDays(4);
                    break;
                case DayOfWeek.Thursday:
                    dateinitial = dateinitial.AddDays(-3);
                    dateEnd = dateEnd.AddDays(3);
                    break;
                case DayOfWeek.Friday:
                    dateinitial = dateinitial.AddDays(-4);
                    dateEnd = dateEnd.AddDays(2);
                    break;
                case DayOfWeek.Saturday:
                    dateinitial = dateinitial.AddDays(-5);
                    dateEnd = dateEnd.AddDays(1);
                    break;
                case DayOfWeek.Sunday:
                    dateinitial = dateinitial.AddDays(-6);
                    dateEnd = dateEnd.AddDays(0);
                    break;
            }

            // Required weekly minimum; every deduction below subtracts from it, and it is compared
            // with the worked minutes at the end.
            TimeSpan minWeekWork = TimeSpan.FromMinutes(schedule.MinutesMinWeekWorkHours);
            // Only the time-of-day part of ToleranceWeekIsento is used, as a tolerance taken off a
            // positive surplus.
            TimeSpan restWeek = schedule.ToleranceWeekIsento.TimeOfDay;

            var employees = new List<Guid>() { employee.IdEmployees };

            // All three lists are loaded once for the whole week and then filtered per day in
            // memory.
            var hourPackageResumeList = _logic.Database.GetHourPackageResumeListDto(employees, dateinitial, dateEnd);
            var absencesList = _logic.Database.GetAbsencesWithReasonListDto(employees, dateinitial, dateEnd);
            var workResumeList = _logic.Database.GetWorkResumeListDto(employees, dateinitial, dateEnd);

            // One weekday's share of the minimum, in hours, assuming five working days; 2400
            // minutes (40h) gives 8h per day.
            var dif = minWeekWork.TotalHours / 5;

            // Schedules keyed by date; a null result makes the method return false before anything
            // is written.
            var dic = GetSchedulesDictionary(employee.IdEmployees, dateinitial, dateEnd, false, null, null, null, null, null, null, null, null);

            if (dic == null)
            {
                return false;
            }

            //For each day of month falls back daily hour balance weekly value
            if (dateinitial.Month != date.Month)
            {
                // When the week begins in the previous month, leading days up to date are skipped
                // while they have no schedule entry or no schedule, and each skipped weekday
                // removes one share. With Mon–Wed unscheduled and 40h, this leaves 16h and moves
                // the start to Thursday. dateinitial stays advanced, so the day loop below starts
                // at the first day not skipped.
                while ((!dic.ContainsKey(dateinitial) || dic[dateinitial].EmployeeHasSchedule == false) && (dateinitial < date))
                {
                    if (dateinitial.DayOfWeek == DayOfWeek.Monday ||
                        dateinitial.DayOfWeek == DayOfWeek.Tuesday ||
                        dateinitial.DayOfWeek == DayOfWeek.Wednesday ||
                        dateinitial.DayOfWeek == DayOfWeek.Thursday ||
                        dateinitial.DayOfWeek == DayOfWeek.Friday)
                    {
                        minWeekWork = minWeekWork.Subtract(TimeSpan.FromHours(dif));
                    }
                    dateinitial = dateinitial.AddDays(1);
                }
            }

            // Walks each day from the (possibly advanced) start; the loop includes Sunday because
            // its 00:00 is before dateEnd. Days missing from the schedule dictionary remove
            // nothing.
            var aux = dateinitial;
            while (aux < dateEnd)
            {
                if (dic.ContainsKey(aux.Date))
                {
                    var scheduleEmp = dic[aux.Date];
                    if (scheduleEmp.EmployeeHasSchedule == true)
                    {
                        // A day on a schedule other than the one passed in removes one share and
                        // is skipped; the ids are compared as strings.
                        if (scheduleEmp.IdSchedules.ToString() != schedule.IdSchedules.ToString())
                        {
                            minWeekWork = minWeekWork.Subtract(TimeSpan.FromHours(dif));
                            aux = aux.AddDays(1);
                            continue;
                        }
                    }

                    // Exact DateTime match, so only rows stamped at that day's midnight are found.
                    var hourPackageResume = hourPackageResumeList.FirstOrDefault(x => x.Date == aux);

                    // Any nonzero per-day total is zeroed, which leaves the week's balance to the
                    // row written at dateEnd below.
                    if (hourPackageResume != null && hourPackageResume.Total != 0)
                    {
                        hourPackageResume.Total = 0;
                        _logic.Database.UpdateHourPackageResumeDto(hourPackageResume);
                    }

                    // Weekday or holiday label for the day, used to decide whether absences and
                    // vacations count against the minimum.
                    var dayString = GetDayOfWeek(employee.IdEmployees, aux);

                    // Absences whose processing time falls between the day's 00:00:00 and
                    // 23:59:59.
                    foreach (var ab in absencesList.Where(x => aux <= x.Absence.DateOfProccess && x.Absence.DateOfProccess <= aux.AddDays(1).AddSeconds(-1)))
                    {
                        // Non-fault absences on counted days lower the minimum by their full
                        // duration; an absence of 2h 30m turns 40h into 37h 30m.
                        if (!global::SharedUtils.IsSystemFault(ab.Reason.IdReasons, true))
                        {
                            if (employeeParameters.HourPackageDayToUse.Contains(dayString))
                            {
                                minWeekWork = minWeekWork.Subtract(TimeSpan.FromHours(ab.Absence.Hours));
                                minWeekWork = minWeekWork.Subtract(TimeSpan.FromMinutes(ab.Absence.Minutes));
                            }
                        }
                    }

                    var workResume = workResumeList.FirstOrDefault(x => x.Date == aux);
                    // A vacation day removes one share, but only when its day label is in
                    // HourPackageDayToUse.
                    if (workResume != null && workResume.IsOnVacancies)
                    {
                        if (employeeParameters.HourPackageDayToUse.Contains(dayString))
                        {
                            minWeekWork = minWeekWork.Subtract(TimeSpan.FromHours(dif));
                        }
                    }

                    // Monday–Friday holidays remove one share; this check does not consult
                    // HourPackageDayToUse.
                    if (aux.DayOfWeek != DayOfWeek.Sunday)
                    {
                        if (aux.DayOfWeek != DayOfWeek.Saturday)
                        {
                            if (VerifyHolidays(aux, employee.IdEmployees))
                            {
                                minWeekWork = minWeekWork.Subtract(TimeSpan.FromHours(dif));
                            }
                        }
                    }
                }
                aux = aux.AddDays(1);
            }

            // Sums effective worked minutes of each work-resume row in the week whose day label is
            // in HourPackageDayToUse.
            var workTime = 0;
            foreach (var wr in workResumeList)
            {
                if (employeeParameters.HourPackageDayToUse.Contains(GetDayOfWeek(employee.IdEmployees, wr.Date)))
                {
                    workTime += (int)wr.FullEfectiveWorkHoursTimeSpan.TotalMinutes;
                }
            }
            // Surplus in minutes: 2500 worked against 2400 required gives 100. Only a positive
            // surplus is reduced by the tolerance, and never below zero: a 30-minute tolerance
            // leaves 70, a 2-hour one leaves 0. A negative total is kept unchanged.
            int total = (int)(workTime - minWeekWork.TotalMinutes);
            if(total > 0 && restWeek.TotalMinutes > 0)
            {
                total = (int)(total - restWeek.TotalMinutes);
                if(total < 0)
                {
                    total = 0;
                }
            }

            // The week's balance lives in the resume row dated exactly at dateEnd, Sunday
            // 23:59:59.
            Dtos.HourPackageResumeDto hourPackageResume2 = hourPackageResumeList.FirstOrDefault(x => x.Date == dateEnd);

            // A new row is added only for a nonzero total. An existing row is rewritten only when
            // its total changed, so rerunning with the same data writes nothing.
            if (hourPackageResume2 == null)
            {
                if (total != 0)
                {
                    hourPackageResume2 = new Dtos.HourPackageResumeDto
                    {
                        IdEmployee = employee.IdEmployees,
                        Total = total,
                        Date = dateEnd,
                        Day = dateEnd.Day,
                        Month = dateEnd.Month,
                        Year = dateEnd.Year,
                        Approved = employeeParameters.HoursPackageAutomaticallyApproved,
                        IdTypeHourPackageReal = Oids.idTypeHoursPackageRealPackageHours,
                        JustificationByEmployee = !employeeParameters.HourPackageNeedEmployeeJustification
                    };
                    _logic.Database.AddHourPackageResumeDto(hourPackageResume2);
                }
            }
            else if(hourPackageResume2.Total != total)
            {
                hourPackageResume2.Total = total;
                _logic.Database.UpdateHourPackageResumeDto(hourPackageResume2);
            }

            // The monthly table is rebuilt for date's month. When the week crosses into the next
            // month, the row written above is dated in that next month.
            UpdateHoursPackageTable(employee, date, employeeParameters);

            return true;
        }

        /// <summary>
        /// Updates hours package resume
        /// </summary>
        /// <param name="employee">Employee</param>
        /// <param name="date">Month updated</param>
        /// <param name="schedule">Schedule</param>
        /// <param name="employeeParameters">Employee parameters</param>
        /// <returns>sucess</returns>
        public bool ResumePackageHoursMonth(Dtos.EmployeeDto employee, DateTime date, Dtos.ScheduleDto schedule, Dtos.EmployeeParameterSettings employeeParameters)
        {
            // Month bounds, from the 1st at 00:00:00 to the last day at 23:59:59.
            DateTime firstDateOfMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
            DateTime lastDateOfMonth = firstDateOfMonth.AddMonths(1).AddSeconds(-1);

            // MinMonthWorkHours holds a duration as a DateTime measured from a base date: the
            // minimum date from SharedUtils when its year is 2000, otherwise 2001-01-01. With that
            // second base, 2001-01-07 16:00 gives 6 days 16h, which is 160h.
            DateTime minMonthWork = schedule.MinMonthWorkHours;
            DateTime limitDateMin = schedule.MinMonthWorkHours.Year == 2000 ? global::SharedUtils.GetMinimunDate() : new DateTime(2001, 1, 1);
            TimeSpan minMonthWorkSpan = minMonthWork - limitDateMin;
            TimeSpan restMonth = schedule.ToleranceMonthIsento.TimeOfDay;
            // Business days of the month, with no extra holidays passed; the per-day share is the
            // minimum divided by them, so 160h over 20 days is 8h.
            int businessDays = Utils.BusinessDaysUntil(firstDateOfMonth, lastDateOfMonth, new DateTime[] { });

            var dif = minMonthWorkSpan.TotalHours / businessDays;

            // A null schedule dictionary ends the method with false before any write.
            var dic = GetSchedulesDictionary(employee.IdEmployees, firstDateOfMonth, lastDateOfMonth, false, null, null, null, null, null, null, null, null);

            if (dic == null)
            {
                return false;
            }

            var listIdEmp = new List<Guid>() { employee.IdEmployees };

            var hourPackageResumeList = _logic.Database.GetHourPackageResumeListDto(listIdEmp, firstDateOfMonth, lastDateOfMonth);
            var absencesList = _logic.Database.GetAbsencesWithReasonListDto(listIdEmp, firstDateOfMonth, lastDateOfMonth);
            var workResumeList = _logic.Database.GetWorkResumeListDto(listIdEmp, firstDateOfMonth, lastDateOfMonth);

            //For each day of month falls back daily hour balance monthly value
            var aux = firstDateOfMonth;
            // Same per-day deductions as the weekly method, but absences and vacations are not
            // filtered by HourPackageDayToUse; the last day is included because its 00:00 is
            // before lastDateOfMonth.
            while (aux < lastDateOfMonth)
            {
                if (dic.ContainsKey(aux.Date))
                {
                    var scheduleEmp = dic[aux.Date];
                    if (scheduleEmp.EmployeeHasSchedule == true)
                    {
                        // A day on a different schedule removes one share and is skipped; ids are
                        // compared as strings.
                        if (scheduleEmp.IdSchedules.ToString() != schedule.IdSchedules.ToString())
                        {
                            minMonthWorkSpan = minMonthWorkSpan.Subtract(TimeSpan.FromHours(dif));
                            aux = aux.AddDays(1);
                            continue;
                        }
                    }

                    var hourPackageResume = hourPackageResumeList.FirstOrDefault(x => x.Date == aux);

                    // Per-day totals are zeroed, leaving the month's balance to the row dated
                    // lastDateOfMonth.
                    if (hourPackageResume != null && hourPackageResume.Total != 0)
                    {
                        hourPackageResume.Total = 0;
                        _logic.Database.UpdateHourPackageResumeDto(hourPackageResume);
                    }

                            // Absences processed within the day; every non-fault one lowers the
                            // minimum by its hours and minutes.
                            foreach (var ab in absencesList.Where(x => aux <= x.Absence.DateOfProccess && x.Absence.DateOfProccess <= aux.AddDays(1).AddSeconds(-1)))
                    {
                        if (!global::SharedUtils.IsSystemFault(ab.Reason.IdReasons, true))
                        {
                            minMonthWorkSpan = minMonthWorkSpan.Subtract(TimeSpan.FromHours(ab.Absence.Hours));
                            minMonthWorkSpan = minMonthWorkSpan.Subtract(TimeSpan.FromMinutes(ab.Absence.Minutes));
                        }
                    }

                    var workResume = workResumeList.FirstOrDefault(x => x.Date == aux);
                    
                    // Each vacation day removes one daily share.
                    if (workResume != null && workResume.IsOnVacancies)
                    {
                        minMonthWorkSpan = minMonthWorkSpan.Subtract(TimeSpan.FromHours(dif));
                    }

                    // Monday–Friday holidays remove one share; this uses the string-id overload of
                    // VerifyHolidays.
                    if (aux.DayOfWeek != DayOfWeek.Sunday)
                    {
                        if (aux.DayOfWeek != DayOfWeek.Saturday)
                        {
                            if (VerifyHolidays(aux, employee.IdEmployees.ToString()))
                            {
                                minMonthWorkSpan = minMonthWorkSpan.Subtract(TimeSpan.FromHours(dif));
                            }
                        }
                    }
                }
                aux = aux.AddDays(1);
            }

            // Every work-resume row of the month counts, with no day-label filter.
            var workTime = 0;
            foreach (var wr in workResumeList)
            {
                workTime += (int)wr.FullEfectiveWorkHoursTimeSpan.TotalMinutes;
            }
            
            // Same surplus and tolerance rule as the weekly method: only a positive total is
            // reduced, floored at zero.
            int total = (int)(workTime - minMonthWorkSpan.TotalMinutes);
            if (total > 0 && restMonth.TotalMinutes > 0)
            {
                total = (int)(total - restMonth.TotalMinutes);
                if (total < 0)
                {
                    total = 0;
                }
            }

            // The month's balance is stored on the resume row dated at its last second.
            Dtos.HourPackageResumeDto hourPackageResume2 = hourPackageResumeList.FirstOrDefault(x => x.Date == lastDateOfMonth);

            // Insert only for a nonzero total; update only when the stored total differs.
            if (hourPackageResume2 == null)
            {
                if (total != 0)
                {
                    hourPackageResume2 = new Dtos.HourPackageResumeDto
                    {
                        IdEmployee = employee.IdEmployees,
                        Total = total,
                        Date = lastDateOfMonth,
                        Day = lastDateOfMonth.Day,
                        Month = lastDateOfMonth.Month,
                        Year = lastDateOfMonth.Year,
                        Approved = employeeParameters.HoursPackageAutomaticallyApproved,
                        IdTypeHourPackageReal = Oids.idTypeHoursPackageRealPackageHours,
                        JustificationByEmployee = !employeeParameters.HourPackageNeedEmployeeJustification
                    };
                    _logic.Database.AddHourPackageResumeDto(hourPackageResume2);
                }
            }
            else if(hourPackageResume2.Total != total)
            {
                hourPackageResume2.Total = total;
                _logic.Database.UpdateHourPackageResumeDto(hourPackageResume2);
            }

            // Rebuilds the monthly balance from the resume rows just written.
            UpdateHoursPackageTable(employee, date, employeeParameters);

            return true;
        }

        /// <summary>
        /// Updates hours package table
        /// </summary>
        /// <param name="employee">Employee</param>
        /// <param name="date">Month updated</param>
        /// <param name="employeeParameters">Employee parameters</param>
        public void UpdateHoursPackageTable(Dtos.EmployeeDto employee, DateTime date, Dtos.EmployeeParameterSettings employeeParameters)
        {
            int value = 0;

            DateTime firstDay = new DateTime(date.Year, date.Month, 1);
            var lastDay = firstDay.AddMonths(1).AddSeconds(-1);

            var employees = new List<Guid>() { employee.IdEmployees };

            // The balance rows are fetched for the employee without a date range and filtered in
            // memory. Manual adjustments are read for this month only.
            var hourPackage = _logic.Database.GetHourPackageListDto(employees);
            var hourPackageManual = _logic.Database.GetHourPackageManualAdjustmentListDto(employees, firstDay, lastDay);

            int hourPackageLastMonth = 0;

            //Get last month quarterly balance
            var dateLastMonth = date.AddMonths(-1);
            DateTime firstDayLastMonth = new DateTime(dateLastMonth.Year, dateLastMonth.Month, 1);
            DateTime lastDayLastMonth = firstDayLastMonth.AddMonths(1).AddSeconds(-1);
            // Previous month's balance row; without one, nothing is carried over.
            var hourPackageLastMonthEmployee = hourPackage.FirstOrDefault(x => firstDayLastMonth <= x.Date && x.Date <= lastDayLastMonth);
            if (hourPackageLastMonthEmployee != null)
            {
                hourPackageLastMonth = hourPackageLastMonthEmployee.Balance;
                // The quarter cap applies only in months 1, 5 and 9 and only when positive; a
                // carried 600 with a cap of 300 in May becomes 300.
                if (employeeParameters.HourPackageMaxQuarterPass > 0)
                {
                    if (date.Month == 1 || date.Month == 5 || date.Month == 9) //Transfer even when quarter is updated
                    {
                        if (hourPackageLastMonth > employeeParameters.HourPackageMaxQuarterPass)
                        {
                            if (employeeParameters.HourPackageMaxQuarterPass > 0)
                            {
                                hourPackageLastMonth = employeeParameters.HourPackageMaxQuarterPass; //Max quarter passover
                            }
                        }
                    }
                }

                //Max month passover
                if (hourPackageLastMonth > employeeParameters.HourPackageMaxMonthPass)
                {
                    if (employeeParameters.HourPackageMaxMonthPass > 0)
                    {
                        hourPackageLastMonth = employeeParameters.HourPackageMaxMonthPass; //Max month passover
                    }
                }
            }

            //Get hour package resume
            var hourPackageResume = _logic.Database.GetHourPackageResumeListDto(employees, firstDay, lastDay);

            if (hourPackageResume != null && hourPackageResume.Count > 0)
            {
                value = hourPackageResume.Where(x => x.Approved && x.IdTypeHourPackageReal == Oids.idTypeHoursPackageRealPackageHours && x.JustificationByEmployee).Sum(x => (int)(x.Manual ? x.TotalManual : x.Total));
            }

            // The carried balance is added before the monthly maximum is applied; when that
            // maximum is zero or less, nothing is capped, and no negative floor applies here.
            value += hourPackageLastMonth;
            if (value > employeeParameters.HourPackageMaxMonthMinutes)
            {
                if (employeeParameters.HourPackageMaxMonthMinutes > 0)
                {
                    value = employeeParameters.HourPackageMaxMonthMinutes;
                }
            }

            // Manual adjustments are added after the cap, so they can push the balance past
            // HourPackageMaxMonthMinutes.
            if (hourPackageManual != null && hourPackageManual.Count > 0)
            {
                foreach (var hp in hourPackageManual)
                {
                    value += hp.Balance;
                }
            }

            // Insert or update the month's row; an update happens only when the balance changed
            // and also resets Date, Month and Year to the month's first day.
            var hourPackageEntity = hourPackage.FirstOrDefault(x => firstDay <= x.Date && x.Date <= lastDay);
            if (hourPackageEntity == null)
            {
                hourPackageEntity = new Dtos.HourPackageDto()
                {
                    IdEmployee = employee.IdEmployees,
                    Date = firstDay,
                    Month = date.Month,
                    Year = date.Year,
                    Balance = value
                };
                _logic.Database.AddHourPackageDto(hourPackageEntity);
            }
            else
            {
                if (hourPackageEntity.Balance != value)
                {
                    hourPackageEntity.Balance = value;
                    hourPackageEntity.Date = firstDay;
                    hourPackageEntity.Month = firstDay.Month;
                    hourPackageEntity.Year = firstDay.Year;
                    _logic.Database.UpdateHourPackageDto(hourPackageEntity);
                }
            }
        }

        /// <summary>
        /// Returns the employee's stored balance for date's month, or computes and inserts one when
        /// none exists. The computation uses the resume list and caps passed in. It follows
        /// UpdateHoursPackageTable's rules but also applies a negative floor and ignores manual
        /// adjustments. Any exception is logged and the value reached so far is returned, so a
        /// failure before computing yields 0.
        /// </summary>
        private int GetTotalHourPackage(Dtos.EmployeeDto employee, DateTime date, List<Dtos.HourPackageResumeDto> hourPackageResumeMonthList, int hourPackageMaxMonthMinutes, int hourPackageMaxMonthPass, int hourPackageMaxQuarterPass, int hourPackageMaxMonthMinutesNegative)
        {
            int value = 0;
            try
            {
                var hourPackage = _logic.Database.GetHourPackageListDto(new List<Guid>() { employee.IdEmployees });

                // Calculo da soma do total das horas

                DateTime firstDay = new DateTime(date.Year, date.Month, 1);
                var lastDay = firstDay.AddMonths(1).AddSeconds(-1);

                // An existing row for the month is returned as is, with no recalculation.
                var hourPackageEmployee = hourPackage.FirstOrDefault(x => firstDay <= x.Date && x.Date <= lastDay);
                if (hourPackageEmployee != null)
                {
                    value = hourPackageEmployee.Balance;
                }
                else
                {
                    int hourPackageLastMonth = 0;

                    //Get last month quarterly balance
                    var dateLastMonth = date.AddMonths(-1);
                    DateTime firstDayLastMonth = new DateTime(dateLastMonth.Year, dateLastMonth.Month, 1);
                    DateTime lastDayLastMonth = firstDayLastMonth.AddMonths(1).AddSeconds(-1);
                    var hourPackageLastMonthEmployee = hourPackage.FirstOrDefault(x => firstDayLastMonth <= x.Date && x.Date <= lastDayLastMonth);
                    // Previous month's balance, capped by the quarter limit in months 1, 5 and 9
                    // and by the month limit, each only when positive.
                    if (hourPackageLastMonthEmployee != null)
                    {
                        hourPackageLastMonth = hourPackageLastMonthEmployee.Balance;
                        if (hourPackageMaxQuarterPass > 0)
                        {
                            if (date.Month == 1 || date.Month == 5 || date.Month == 9) //Transfer even when quarter is updated
                            {
                                if (hourPackageLastMonth > hourPackageMaxQuarterPass)
                                {
                                    if (hourPackageMaxQuarterPass > 0)
                                    {
                                        hourPackageLastMonth = hourPackageMaxQuarterPass; //Max quarter passover
                                    }
                                }
                            }
                        }

                        if (hourPackageLastMonth > hourPackageMaxMonthPass)
                        {
                            if (hourPackageMaxMonthPass > 0)
                            {
                                hourPackageLastMonth = hourPackageMaxMonthPass; //Max month passover
                            }
                        }
                    }

                    // Sums the given list with the same approval, type and justification filter as
                    // UpdateHoursPackageTable; the list is not checked against the month.
                    value = hourPackageResumeMonthList.Where(x => x.Approved && x.IdTypeHourPackageReal == Oids.idTypeHoursPackageRealPackageHours && x.JustificationByEmployee).Sum(x => (int)(x.Manual ? x.TotalManual : x.Total));

                    value += hourPackageLastMonth;
                    if (value > hourPackageMaxMonthMinutes)
                    {
                        if (hourPackageMaxMonthMinutes > 0)
                        {
                            value = hourPackageMaxMonthMinutes;
                        }
                    }

                    // The negative floor applies only when it is below zero: with a floor of -300,
                    // a balance of -500 becomes -300.
                    if (value < hourPackageMaxMonthMinutesNegative)
                    {
                        if (hourPackageMaxMonthMinutesNegative < 0)
                        {
                            value = hourPackageMaxMonthMinutesNegative;
                        }
                    }

                    // Inserting the row means later calls for this month take the early return
                    // above.
                    hourPackageEmployee = new Dtos.HourPackageDto
                    {
                        IdEmployee = employee.IdEmployees,
                        Date = firstDay,
                        Month = firstDay.Month,
                        Year = firstDay.Year,
                        Balance = value
                    };
                    _logic.Database.AddHourPackageDto(hourPackageEmployee);
                }
            }
            catch (Exception e)
            {
                // The client id prefixes the log entry in cloud mode; the exception is not
                // rethrown.
                time.track.utils.Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", e);
            }
            return value;
        }

        /// <summary>
        /// Looks up the employee in the cached auxiliary tables by the parsed id; Guid.Parse throws
        /// on a malformed string.
        /// </summary>
        public void updateHoursPackageTable(string idEmployee, DateTime date)
        {
            var emplooyee = _logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == Guid.Parse(idEmployee));
            UpdateHoursPackageTable(emplooyee, date, GetEmployeeParametersDto(emplooyee));
        }

        /// <summary>
        /// Returns the cached isHoliday column when it parses as a boolean. Otherwise it computes
        /// the flag and writes it back to that work-resume row, so the next call reads the cached
        /// value.
        /// </summary>
        public bool GetHolidayFromWorkResume(System.Data.DataRow drWorkResume, DateTime date, string idEmployee)
        {
            if (drWorkResume != null)
            {
                bool result;
                if (bool.TryParse(drWorkResume["isHoliday"].ToString(), out result))
                {
                    return result;
                }
            }

            bool isHoliday = VerifyHolidays(date, idEmployee);
            
            if (drWorkResume != null)
            {
                _logic.DbMethods.UpdateWorkResumeIsHoliday(drWorkResume["idWorkResume"].ToString(), isHoliday);
            }
            return isHoliday;
        }

        /// <summary>
        /// Only the holiday flag from the tuple is returned; the half-day information is dropped.
        /// </summary>
        public bool VerifyHolidays(DateTime date, string idEmployee)
        {
            return VerifyHolidaysWithHalfDay(date, System.Guid.Parse(idEmployee)).Item1;
        }

        /// <summary>
        /// Same as the string overload, taking the Guid directly.
        /// </summary>
        public bool VerifyHolidays(DateTime date, Guid idEmployees)
        {
            return VerifyHolidaysWithHalfDay(date, idEmployees).Item1;
        }
    }
}
