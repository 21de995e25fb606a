/*
 * Computes and persists one employee's daily work summary for a given date, changing the passed
 * WorkResumeDto in place through a fixed sequence of steps. Late time and extra-hour rules run
 * first. A chain of handlers then shares the running absence total through the ref
 * tsTotalAbsences, and fault detection, extra-hour registration, night work, date times,
 * compensatory break and meal follow. Approved absences then feed the effective hours, the
 * description strings and the colors. Last, the stored record is added, updated or deleted
 * depending on whether the day has anything worth logging, and extra-hour details and package
 * hours are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Returns false only when the date lies in the future; otherwise true. tsTotalAbsences is
        /// taken by value but handed by ref to the helpers, so they add into this method's own
        /// copy, which later drives the missing-time and fault checks.
        /// </summary>
        public bool SaveWorkResume(EmployeesWorkResumeInformation employeesWorkResumeInformation,
            List<AbsenceWithReasonDto> listAbsencesOfDay, WorkResumeDto workResume, DateTime date,
            List<MovementDto> todayTimeMovementsList, TimeSpan discountFromCompensatoryBreakTime, bool halfHoliday,
            ScheduleDto schedule, TimeSpan tsTotalAbsences, bool hasSystemFault)
        {
            // The comparison includes the time of day, so any date up to the current moment is
            // processed.
            if (date > DateTime.Now)
            {
                // In cloud mode the client id is prefixed so log lines from different clients can
                // be told apart.
                Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + "Save work resume skiped because date (" + date + ") > DateTime.Now (" + DateTime.Now + ")");
                return false;
            }
            if (_logic.Parameters.ParametersDto.AlwaysDiscountLateTime)
            {
                // Late time is only taken off when effective hours exactly equal the minimum. With
                // min 8:00, effective 8:00 and late 0:15, effective becomes 7:45. If late time is
                // at least the effective time, the result is clamped to zero rather than going
                // negative.
                if (workResume.MinWorkHoursTimeSpan == workResume.EfectiveWorkHoursTimeSpan)
                {
                    if (workResume.LateTimeTimeSpan < workResume.EfectiveWorkHoursTimeSpan)
                    {
                        workResume.EfectiveWorkHoursTimeSpan -= workResume.LateTimeTimeSpan;
                    }
                    else
                        workResume.EfectiveWorkHoursTimeSpan = TimeSpan.Zero;
                }
            }
            // Decided here, before later steps change the values. Any nonzero total or status flag
            // is enough; otherwise it falls back to whether any movement lies inside the
            // schedule's StartOfDay..EndOfDay window, bounds included. The final add/update/delete
            // depends on this flag.
            bool logResume = workResume.MinWorkHoursTimeSpan.TotalMinutes != 0 || workResume.EfectiveWorkHoursTimeSpan.TotalMinutes != 0 || workResume.ExtraHoursTimeSpan.TotalMinutes != 0 || workResume.IsOnAbsences || workResume.IsOnVacancies || schedule.Isento || workResume.Late || workResume.Fault ?
                true :
                employeesWorkResumeInformation.MovementsList.Where(x => x.Date >= schedule.StartOfDay && x.Date <= schedule.EndOfDay).Count() > 0;

            // Also passed to DetermineExtraHoursToDisplay near the end.
            bool hideExtraHours = employeesWorkResumeInformation.Employee.IgnoreExtraHours.Value;
            // Precedence: the employee-level setting wins, then hiding on days with a schedule.
            // Only employees not limited to one move a day go through the tolerance and threshold
            // chain.
            if (hideExtraHours)
                workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
            else if (_logic.Parameters.ParametersDto.HiddeExtraHoursOnDayWithSchedule && schedule.EmployeeHasSchedule)
                workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
            else if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
            {
                // The two tolerance steps run before the minimum and discount checks, so those
                // checks see the already reduced value.
                ApplyExtraHoursDiscountTolerance(workResume, halfHoliday, schedule, todayTimeMovementsList);
                RemoveToleranceTimeFromExtraHours(workResume, halfHoliday, schedule, todayTimeMovementsList);
                // A minimum in minutes: extra time below it is dropped entirely, e.g. min 30 with
                // 25 minutes gives zero.
                if (_logic.Parameters.ParametersDto.MinExtraHoursWorkDays > 0)
                {
                    if (workResume.ExtraHoursTimeSpan.TotalMinutes < _logic.Parameters.ParametersDto.MinExtraHoursWorkDays)
                        workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
                }
                // A fixed discount in minutes, e.g. discount 15 turns 40 minutes into 25 and 10
                // minutes into zero. It applies after the minimum check, so the result can end
                // below that minimum.
                if (_logic.Parameters.ParametersDto.ValueToDiscountFromExtraHours > 0)
                {
                    if (workResume.ExtraHoursTimeSpan.TotalMinutes < _logic.Parameters.ParametersDto.ValueToDiscountFromExtraHours)
                        workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
                    else
                    {
                        workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.ValueToDiscountFromExtraHours));
                    }
                }
            }

            // Order matters: each handler receives the running tsTotalAbsences and can add to it,
            // and each later step sees what earlier ones added.
            if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
            {
                HandleMandatoryMovements(employeesWorkResumeInformation.Employee.IdEmployees,
                    employeesWorkResumeInformation.EmployeeParameters, todayTimeMovementsList, schedule,
                    listAbsencesOfDay, ref tsTotalAbsences);
                
                HandleMaxLateMonth(employeesWorkResumeInformation.Employee.IdEmployees, date, workResume, schedule, todayTimeMovementsList, listAbsencesOfDay, ref tsTotalAbsences);

                HandleLateEntryOrEarlyExit(employeesWorkResumeInformation.Employee.IdEmployees, workResume, schedule,
                    todayTimeMovementsList, listAbsencesOfDay, ref tsTotalAbsences);

                HandleFixedSchedules(todayTimeMovementsList, date, workResume, schedule,
                    employeesWorkResumeInformation.Employee.IdEmployees, listAbsencesOfDay, ref tsTotalAbsences);

                HandleAddAbsenceIfNoBreakMovements(employeesWorkResumeInformation.Employee.IdEmployees,
                    todayTimeMovementsList, workResume, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                
                HandleAddAbsenceIfBreakLongerThanDuration(todayTimeMovementsList, workResume, schedule);
                
            }

            // An existing fault is recorded as an absence. The third argument is !halfHoliday, and
            // on a half holiday the minimum work hours are passed as the duration; otherwise
            // TimeSpan.Zero is passed.
            if (workResume.Fault)
            {
                addFaultToAbsences(employeesWorkResumeInformation.Employee.IdEmployees, date,
                    !halfHoliday, halfHoliday ? workResume.MinWorkHoursTimeSpan : TimeSpan.Zero, todayTimeMovementsList, schedule, listAbsencesOfDay, ref tsTotalAbsences);
            }
            else if (workResume.EfectiveWorkHoursTimeSpan < workResume.MinWorkHoursTimeSpan)
            {
                // Partial work counts as absence on ordinary days, on holidays treated as normal
                // days when the employee has a schedule, and on half holidays.
                if (_logic.Parameters.ParametersDto.AbsenceInNotFullWork && (
                        (!workResume.IsHoliday) ||
                        (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule) ||
                        (workResume.IsHoliday & halfHoliday)
                    )
                )
                {
                    var addFault = true;
                    // Subtracts both the absences already listed for the day and those accumulated
                    // by the handlers. With min 8:00, effective 6:00, listed 1:00 and accumulated
                    // 0:30, 0:30 is missing.
                    var missingTimeSpan = workResume.MinWorkHoursTimeSpan - workResume.EfectiveWorkHoursTimeSpan - GetTotalAbsencesForDay(listAbsencesOfDay) - tsTotalAbsences;
                    if (missingTimeSpan.TotalMinutes > 0)
                    {
                        // A tolerance in minutes: missing time up to it sets no fault, e.g. max 15
                        // with 10 minutes missing gives no fault.
                        if (_logic.Parameters.ParametersDto.MaxAbsencesWorkDays > 0)
                        {
                            TimeSpan maxAbsences = TimeSpan.FromMinutes(_logic.Parameters.ParametersDto.MaxAbsencesWorkDays);
                            if (missingTimeSpan <= maxAbsences)
                            {
                                addFault = false;
                            }
                        }
                        if (addFault)
                        {
                            // Flagged before recording so later steps see the day as a fault.
                            workResume.Fault = true;
                            addFaultToAbsences(employeesWorkResumeInformation.Employee.IdEmployees, date,
                                false, missingTimeSpan, todayTimeMovementsList, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                }
            }

            // These extra-hour rules run after absence handling, so they see the final absence
            // state.
            if (!employeesWorkResumeInformation.EmployeeParameters.OneMoveADay)
            {
                HandleAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours(todayTimeMovementsList, schedule, workResume);
                HandleDiscountOneHourDinnerAfter20h(todayTimeMovementsList, workResume);

                HandleExtraHoursLimits(date, workResume, schedule, employeesWorkResumeInformation.Employee.IdEmployees);
            }

            // Fetched once and shared by AddExtraHours and HandleNightWork below.
            List<TypeExtraHourDto> employeeTypeExtraHour =
                GetEmployeeTypeExtraHour(employeesWorkResumeInformation.Employee.IdEmployees,
                    employeesWorkResumeInformation.Employee.Country,
                    employeesWorkResumeInformation.EmployeeParameters.DifferentTypeExtraHours);
            
            // Extra hours are registered unless hiding on scheduled days applies. Absences,
            // vacations, and full holidays not treated as normal days are exceptions that still
            // register them.
            if (!_logic.Parameters.ParametersDto.HiddeExtraHoursOnDayWithSchedule ||
                    !schedule.EmployeeHasSchedule ||
                    workResume.IsOnAbsences ||
                    workResume.IsOnVacancies ||
                    (workResume.IsHoliday && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule) && !halfHoliday)
            )
            {
                TimeSpan extraHoursToAdd = workResume.ExtraHoursTimeSpan;
                // A manual value replaces the computed one, and only a positive amount is added.
                if (workResume.ExtraHoursManual)
                {
                    extraHoursToAdd = workResume.ExtraHoursManualValueTimeSpan;
                }

                if (extraHoursToAdd > TimeSpan.Zero)
                {
                    AddExtraHours(employeesWorkResumeInformation.Employee.IdEmployees, date, extraHoursToAdd,
                        todayTimeMovementsList, employeesWorkResumeInformation.EmployeeParameters, schedule, employeeTypeExtraHour, workResume.IsHoliday);
                }
            }

            CheckAbsencesAndExtraHoursOnWeekSchedule(employeesWorkResumeInformation, date, schedule, listAbsencesOfDay);

            HandleNightWork(date, employeesWorkResumeInformation.EmployeeParameters, schedule,
                employeesWorkResumeInformation.Employee.IdEmployees, employeeTypeExtraHour,
                todayTimeMovementsList, workResume);
            
            // Uses the last movement's date, or the minimum date when the day has no movements.
            CalculateDateTimes(workResume, schedule, date, employeesWorkResumeInformation.EmployeeParameters,
                todayTimeMovementsList.Count > 0 ? todayTimeMovementsList.Last().Date : SharedUtils.GetMinimunDate());
            
            // Computed first and passed in, together with the discount given by the caller.
            var compensatoryBreakMinutes = CalculateCompensatoryBreakMinutes(workResume, schedule, date, employeesWorkResumeInformation);
            
            CalculateCompensatoryBreak(employeesWorkResumeInformation.EmployeeParameters, schedule, workResume, compensatoryBreakMinutes, discountFromCompensatoryBreakTime);
            
            CalculateMeal(workResume, schedule);

            // Only absences whose reason counts toward effective hours and that both approvals
            // accepted are added, as Hours*60+Minutes; 2h 30 gives 150 minutes. This runs after
            // the fault checks, so the added time cannot undo a fault already set.
            if (listAbsencesOfDay.Count > 0)
            {
                foreach (var absence in listAbsencesOfDay)
                {
                    if (absence.Reason is not null && 
                        absence.Reason.AbsenceTimeIsAddedToTheEffectiveHoursColumn && 
                        absence.Absence.Approved && 
                        absence.Absence.ApprovedBySuperior)
                    {
                        TimeSpan tsAbsenceTime = TimeSpan.FromMinutes(absence.Absence.Hours * 60 + absence.Absence.Minutes);
                        workResume.EfectiveWorkHoursTimeSpan = workResume.EfectiveWorkHoursTimeSpan.Add(tsAbsenceTime);
                        workResume.FullEfectiveWorkHoursTimeSpan = workResume.FullEfectiveWorkHoursTimeSpan.Add(tsAbsenceTime);
                    }
                }
            }
            
            // Can only raise a fault, never clear one: a system fault or any accumulated absence
            // minutes is enough.
            if (workResume.Fault == false)
            {
                if (hasSystemFault || tsTotalAbsences.TotalMinutes > 0)
                    workResume.Fault = true;
            }
            // Every faulted day is also marked as on absences.
            if (workResume.IsOnAbsences == false)
            {
                if (workResume.Fault == true)
                    workResume.IsOnAbsences = true;
            }

            GetApprovalStatus(employeesWorkResumeInformation.Employee.IdEmployees, workResume, date);

            // The four description strings share one filter (non-null reason, approved by both)
            // and the " | " separator. A sample entry reads "Name - 02:30", with hours and minutes
            // zero-padded.
            workResume.AbsenceDescription =
                string.Join(
                    " | ",
                    listAbsencesOfDay.Where(a =>
                            a.Reason is not null &&
                            a.Absence.Approved &&
                            a.Absence.ApprovedBySuperior)
                        .Select(a =>
                            $"{a.Reason.Name} - {a.Absence.Hours:D2}:{a.Absence.Minutes:D2}"
                        )
                );
            // Same as the short description with the absence comments appended in parentheses.
            workResume.AbsenceDescriptionDetails =
                string.Join(
                    " | ",
                    listAbsencesOfDay.Where(a =>
                            a.Reason is not null &&
                            a.Absence.Approved &&
                            a.Absence.ApprovedBySuperior)
                        .Select(a =>
                            $"{a.Reason.Name} - {a.Absence.Hours:D2}:{a.Absence.Minutes:D2} ({a.Absence.Comments})"
                        )
                );
            
            // Reason code and name, without times.
            workResume.AbsenceDescriptionCode =
                string.Join(
                    " | ",
                    listAbsencesOfDay.Where(a =>
                            a.Reason is not null &&
                            a.Absence.Approved &&
                            a.Absence.ApprovedBySuperior)
                        .Select(a =>
                            a.Reason.Code + " - " + a.Reason.Name
                        )
                );
            
            // Reason names only.
            workResume.AbsenceDescriptionOnlyName =
                string.Join(
                    " | ",
                    listAbsencesOfDay.Where(a =>
                            a.Reason is not null &&
                            a.Absence.Approved &&
                            a.Absence.ApprovedBySuperior)
                        .Select(a =>
                            a.Reason.Name
                        )
                );
            
            // Unlike the descriptions, this filter keeps approved absences even when their reason
            // is null.
            DetermineColors(listAbsencesOfDay.Where(a => a.Absence.Approved && a.Absence.ApprovedBySuperior).ToList(), workResume, date, todayTimeMovementsList);
            
            DetermineExtraHoursToDisplay(workResume, hideExtraHours, employeesWorkResumeInformation.EmployeeParameters);

            HandleToleranceTimeDoesNotCountToEffectiveHours(workResume, schedule, halfHoliday, todayTimeMovementsList, workResume.MinWorkHoursTimeSpan);

            HandleEmployeesCostCenterAllocation(employeesWorkResumeInformation, date, todayTimeMovementsList, employeesWorkResumeInformation.Employee.IdEmployees.ToString());

            // Snapshot taken after every adjustment, just before persisting.
            workResume.ExtraHoursOriginalValue = workResume.ExtraHours;

            // A new record is inserted only when there is something to log. An existing one is
            // updated, or deleted when the recomputed day no longer has anything to log.
            if (workResume.IsNew)
            {
                if (logResume)
                {
                    _logic.Database.AddWorkResumeDto(workResume);
                }
            }
            else
            {
                if (logResume)
                {
                    _logic.Database.UpdateWorkResumeDto(workResume);
                }
                else
                {
                    _logic.Database.DeleteWorkResumeDto(workResume.IdWorkResume);
                }
            }

            // Receives the same logResume flag so the details follow the main record's fate.
            SaveWorkResumeExtraHoursDetails(logResume, workResume, schedule, todayTimeMovementsList);

            ResumePackageHours(date, employeesWorkResumeInformation.Employee, schedule, workResume, employeesWorkResumeInformation.EmployeeParameters, listAbsencesOfDay);
            return true;
        }
    }
}
