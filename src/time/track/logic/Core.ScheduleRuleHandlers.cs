/*
 * Applies one employee's schedule rules to a single day of time movements, and produces absences
 * or adjusted hour totals. Every absence candidate goes through CheckIfCanAddAbsence with a reason
 * id, the day's absence list and the running ref total tsTotalAbsences. The other handlers change
 * the WorkResumeDto's extra and effective hour spans in place. Each rule is switched on by a flag
 * in _logic.Parameters.ParametersDto and is usually limited by the holiday, vacation and
 * EmployeeHasSchedule state. HandleAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours
 * resets ExtraHoursTimeSpan, and HandleExtraHoursLimits caps whatever value it finds, so their
 * order against the other extra-hour handlers changes the result.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Records an early-exit absence when a break exit comes before the break's
        /// StartEntryHourDate. Nothing happens when no break matches the movement time.
        /// </summary>
        private void HandleBreakExit(Guid idEmployee, ScheduleDto schedule, DateTime dateMoviment, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // GetCorrectBreak picks the break that applies to this movement time. A null result
            // means the movement is not tied to any break and is ignored.
            var curBreak = GetCorrectBreak(schedule, dateMoviment);
            if (curBreak != null)
            {
                // dateMoviment is passed by ref and may be changed here, so the comparison below
                // uses the adjusted time and not the raw one.
                AdjustForFixedSchedule(schedule, ref dateMoviment, false);
                if (dateMoviment < curBreak.StartEntryHourDate)
                {
                    // Chooses where the absence ends. With StartEntryHourDate 12:50, EntryHourDate
                    // 13:00 and an exit at 12:30, the interval is 12:30–13:00 when
                    // ToleranceCountToEarlyExit is set and 12:30–12:50 when it is not.
                    DateTime startAbsenceDate = _logic.Parameters.ParametersDto.ToleranceCountToEarlyExit ? curBreak.EntryHourDate : curBreak.StartEntryHourDate;
                    CheckIfCanAddAbsence(idEmployee, dateMoviment, startAbsenceDate, Oids.idReasonsEarlyExit, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                }
            }
        }
        /// <summary>
        /// Checks each fixed block of the schedule (Fixed1 and/or Fixed2) against the day's
        /// movements and records fixed-schedule faults for the time not covered.
        /// </summary>
        private void HandleFixedSchedules(List<MovementDto> todayTimeMovementsList, DateTime date, WorkResumeDto workResume, ScheduleDto schedule, Guid idEmployees, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // Runs only when the employee is not on vacation, the fault-on-missing-fixed-schedule
            // flag is on and the employee has a schedule. On a holiday it also needs
            // HolidayAsNormalDayIfEmployeeHasSchedule.
            if (!workResume.IsOnVacancies &&
                _logic.Parameters.ParametersDto.FaultInCaseOfMissingFixedSchedule &&
                schedule.EmployeeHasSchedule &&
                (!workResume.IsHoliday ||
                (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule)
                ))
            {
                if (todayTimeMovementsList.Count > 0)
                {
                    // Each fixed block is checked separately against the same movement list, so
                    // both blocks can add faults on the same day.
                    if (schedule.Fixed1)
                    {
                        ProcessFixedSchedule(todayTimeMovementsList, schedule.FixedStart1Date, schedule.FixedStop1Date, idEmployees, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                    }
                    if (schedule.Fixed2)
                    {
                        ProcessFixedSchedule(todayTimeMovementsList, schedule.FixedStart2Date, schedule.FixedStop2Date, idEmployees, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                    }
                }
                else if (todayTimeMovementsList.Count == 0)
                {
                    // With no movements and both blocks fixed, the whole expected day
                    // (TsExpectedWorkHours) is recorded in one call instead of block by block.
                    if (schedule.Fixed1 && schedule.Fixed2)
                    {
                        addFaultToAbsences(idEmployees, date, true, schedule.TsExpectedWorkHours, todayTimeMovementsList, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                    }
                    else
                    {
                        // With only one fixed block and no movements, only that block's interval
                        // is tried, and existing absences are taken into account.
                        if (schedule.Fixed1)
                        {
                            ProcessFixedScheduleWithoutMovements(schedule.FixedStart1Date, schedule.FixedStop1Date, idEmployees, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                        }
                        if (schedule.Fixed2)
                        {
                            ProcessFixedScheduleWithoutMovements(schedule.FixedStart2Date, schedule.FixedStop2Date, idEmployees, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds the parts of one fixed block [startFixedDate, stopFixedDate] that the movements
        /// leave uncovered and tries to record each part as a fixed-schedule fault.
        /// </summary>
        private void ProcessFixedSchedule(List<MovementDto> todayTimeMovementsList, DateTime startFixedDate, DateTime stopFixedDate, Guid idEmployees, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // A single movement cannot make an entry/exit pair, so the whole block is tried as a
            // fault.
            if (todayTimeMovementsList.Count == 1)
            {
                CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
            }
            else
            {
                // Set when any attempt in the loop returns a positive span. When it stays false,
                // the fallback after the loop looks at the movements around the block.
                bool firstMovementAbsenceAdded = false;
                for (int i = 0; i < todayTimeMovementsList.Count; i++)
                {
                    var move = todayTimeMovementsList[i];
                    DateTime dateMovimentToCheck = move.Date;
                    // The possibly second-stripped time is used for comparisons with the block and
                    // for absence bounds. The LINQ lookups below filter on the raw Date.
                    DateTime dateMovimentToCheckNoSec = _logic.Parameters.ParametersDto.IgnoreSecondsOfMovements ? SharedUtils.IgnoreSeconds(dateMovimentToCheck) : dateMovimentToCheck;
                    if (SharedUtils.IsEntryMovement(move.MovimentType))
                    {
                        // An entry strictly inside the block means the time before it was missed.
                        if (dateMovimentToCheckNoSec > startFixedDate && dateMovimentToCheckNoSec < stopFixedDate)
                        {
                            // The lookup takes movements after the block start and at least one
                            // second before this entry. The first of them becomes the gap start.
                            // Example: block 09:00–13:00 and entry 10:30 with no earlier movement
                            // after 09:00 gives a gap of 09:00–10:30.
                            var movimentsBefore = todayTimeMovementsList
                                .Where(m => (m.Date > startFixedDate && m.Date <= dateMovimentToCheck.AddSeconds(-1))).ToList();
                            DateTime startDateFault = startFixedDate;
                            if (movimentsBefore != null && movimentsBefore.Count > 0)
                            {
                                startDateFault = movimentsBefore[0].Date;
                            }
                            var tsFault = CheckIfCanAddAbsence(idEmployees, startDateFault, dateMovimentToCheckNoSec, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                            if (tsFault.TotalMinutes > 0)
                            {
                                firstMovementAbsenceAdded = true;
                            }
                        }
                        else if (i == 0 && dateMovimentToCheckNoSec > stopFixedDate)
                        {
                            // The first movement is an entry after the block has ended, so the
                            // whole block was missed.
                            var tsFault = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                            if (tsFault.TotalMinutes > 0)
                            {
                                firstMovementAbsenceAdded = true;
                            }
                        }
                    }
                    else if (SharedUtils.IsExitMovement(move.MovimentType))
                    {
                        // An exit strictly inside the block means the time after it was missed, up
                        // to the block end or the next movement.
                        if (dateMovimentToCheckNoSec > startFixedDate && dateMovimentToCheckNoSec < stopFixedDate)
                        {
                            // Example: block 09:00–13:00, exit 11:00 and a later movement at 11:45
                            // gives a gap of 11:00–11:45. With no movement before 13:00 the gap is
                            // 11:00–13:00.
                            var movimentsAfter = todayTimeMovementsList
                                .Where(m => (m.Date >= dateMovimentToCheck.AddSeconds(1) && m.Date < stopFixedDate)).ToList();
                            DateTime stopDateFault = stopFixedDate;
                            if (movimentsAfter != null && movimentsAfter.Count > 0)
                            {
                                stopDateFault = movimentsAfter[0].Date;
                                // Skips the next list element, so the following iteration does not
                                // check it as an entry inside the block again.
                                i++;//avançar 1 posição
                            }
                            var tsFault = CheckIfCanAddAbsence(idEmployees, dateMovimentToCheckNoSec, stopDateFault, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                            if (tsFault.TotalMinutes > 0)
                            {
                                firstMovementAbsenceAdded = true;
                            }
                        }
                        else if (i == todayTimeMovementsList.Count - 1 && dateMovimentToCheckNoSec < startFixedDate)
                        {
                            // The last movement is an exit before the block starts, so the
                            // employee was out for the whole block.
                            var tsFault = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                            if (tsFault.TotalMinutes > 0)
                            {
                                firstMovementAbsenceAdded = true;
                            }
                        }
                    }
                }

                // Covers the case where no movement falls inside the block. The whole block is a
                // fault only if the last movement at or before the start is an exit and the first
                // one at or after the stop is an entry. Example: exit 08:30 and entry 14:00 around
                // a 09:00–13:00 block.
                if (!firstMovementAbsenceAdded)
                {
                    var movimentsBefore = todayTimeMovementsList
                               .Where(m => (m.Date <= startFixedDate)).ToList();
                    if (movimentsBefore != null && movimentsBefore.Count > 0)
                    {
                        Guid lastTypeMove = movimentsBefore[movimentsBefore.Count - 1].MovimentType;
                        var movimentsAfter = todayTimeMovementsList
                                   .Where(m => (m.Date >= stopFixedDate)).ToList();
                        if (movimentsAfter != null && movimentsAfter.Count > 0)
                        {
                            Guid nextTypeMove = movimentsAfter[0].MovimentType;
                            if (SharedUtils.IsExitMovement(lastTypeMove) && SharedUtils.IsEntryMovement(nextTypeMove))
                            {
                                CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Tries the whole block as a fault. If that yields zero minutes, it tries the parts of the
        /// block that the day's existing absences leave free.
        /// </summary>
        private void ProcessFixedScheduleWithoutMovements(DateTime startFixedDate, DateTime stopFixedDate, Guid idEmployees, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            var tsFaultFixed = CheckIfCanAddAbsence(idEmployees, startFixedDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
            // Example: block 09:00–13:00 with an existing absence 10:00–11:00. The full block
            // returns zero, then 09:00–10:00 is tried because the absence starts inside the block,
            // and 11:00–13:00 is tried because it ends inside it.
            if (tsFaultFixed.TotalMinutes == 0)
            {
                foreach (var absenceWithReasonDto in listAbsencesOfDay)
                {
                    if (startFixedDate < absenceWithReasonDto.Absence.StartDate && absenceWithReasonDto.Absence.StartDate < stopFixedDate)
                    {
                        CheckIfCanAddAbsence(idEmployees, startFixedDate, absenceWithReasonDto.Absence.StartDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                    }

                    if (startFixedDate < absenceWithReasonDto.Absence.EndDate && absenceWithReasonDto.Absence.EndDate < stopFixedDate)
                    {
                        CheckIfCanAddAbsence(idEmployees, absenceWithReasonDto.Absence.EndDate, stopFixedDate, Oids.idReasonsFaultFixedSchedule, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                    }
                }
            }
        }
        /// <summary>
        /// When the day has exactly two movements that span a whole break, the break time is
        /// recorded as a plain fault absence.
        /// </summary>
        public void HandleAddAbsenceIfNoBreakMovements(Guid idEmployees, List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // Exactly two movements means a single entry/exit pair with no break punches. Any
            // other count leaves this rule unused.
            if (_logic.Parameters.ParametersDto.AddAbsenceIfNoBreakMovements && todayTimeMovementsList.Count == 2)
            {
                if (!workResume.IsHoliday ||
                    (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule)
                    )
                {
                    if (!workResume.IsOnVacancies && schedule.EmployeeHasSchedule)
                    {
                        // Index 0 is taken as the entry and index 1 as the exit, without checking
                        // the movement types.
                        var tmEntry = todayTimeMovementsList[0].Date;
                        var tmExit = todayTimeMovementsList[1].Date;
                        foreach (var item in schedule.BreaksList)
                        {
                            if (tmEntry < item.EntryHourDate && tmExit > item.ExitHourDate)
                            {
                                // The break must lie wholly between entry and exit. Example: entry
                                // 08:00, exit 18:00, break 12:00–14:00 with TsInterval 2h and
                                // TsDuration 1h gives a fault of 12:00–13:00. When TsInterval is
                                // not larger than TsDuration, the fault runs to the break's
                                // ExitHourDate.
                                CheckIfCanAddAbsence(idEmployees, item.EntryHourDate, item.TsInterval > item.TsDuration ? item.EntryHourDate.Add(item.TsDuration) : item.ExitHourDate, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For each exit→entry pair after the first movement, removes any break time beyond the
        /// schedule break's TsDuration from the extra and full effective hours.
        /// </summary>
        public void HandleAddAbsenceIfBreakLongerThanDuration(List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume, ScheduleDto schedule)
        {
            try
            {
                if (_logic.Parameters.ParametersDto.AddAbsenceIfBreakLongerThanDuration &&
                    (!workResume.IsHoliday ||
                    (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule && schedule.EmployeeHasSchedule)
                    ) &&
                    !workResume.IsOnVacancies && schedule.EmployeeHasSchedule)
                {
                    int total = todayTimeMovementsList.Count;
                    if (total > 2)
                    {
                        // Index i starts at 1, so the first movement is never taken as a break
                        // exit. Each pair (i, i+1) is checked, and i+1 never goes past the last
                        // element.
                        for (int i = 1; i < total - 1; i++)
                        {
                            bool isBreak = false;
                            var moveExit = todayTimeMovementsList[i];
                            var moveEntry = todayTimeMovementsList[i + 1];
                            if (SharedUtils.IsExitMovement(moveExit.MovimentType) && SharedUtils.IsEntryMovement(moveEntry.MovimentType))
                            {
                                isBreak = true;
                            }

                            if (isBreak)
                            {
                                DateTime dExit = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, moveExit);
                                DateTime dEntry = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, moveEntry);

                                // The break is looked up by the exit time. A pair that matches no
                                // schedule break is ignored.
                                var scheduleBreak = GetCorrectBreak(schedule, dExit);
                                if (scheduleBreak != null)
                                {
                                    // Despite its name, tsWorked is the time spent away. Example:
                                    // exit 12:00, entry 13:30 and TsDuration 1h give tsNotWorked
                                    // 30 min, which is subtracted from both ExtraHoursTimeSpan and
                                    // FullEfectiveWorkHoursTimeSpan.
                                    TimeSpan tsWorked = dEntry - dExit;
                                    if (tsWorked > scheduleBreak.TsDuration)
                                    {
                                        TimeSpan tsNotWorked = tsWorked - scheduleBreak.TsDuration;
                                        workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Add(tsNotWorked.Negate());
                                        workResume.FullEfectiveWorkHoursTimeSpan = workResume.FullEfectiveWorkHoursTimeSpan.Add(tsNotWorked.Negate());
                                        // Full effective hours are clamped at zero. Extra hours
                                        // are not clamped and may become negative.
                                        if (workResume.FullEfectiveWorkHoursTimeSpan.TotalMinutes < 0)
                                        {
                                            workResume.FullEfectiveWorkHoursTimeSpan = TimeSpan.Zero;
                                        }

                                        // Effective hours are lowered to the full figure only when
                                        // it falls below the minimum. Otherwise
                                        // EfectiveWorkHoursTimeSpan is left unchanged.
                                        if (workResume.FullEfectiveWorkHoursTimeSpan < workResume.MinWorkHoursTimeSpan)
                                        {
                                            workResume.EfectiveWorkHoursTimeSpan = workResume.FullEfectiveWorkHoursTimeSpan;
                                        }


                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, prefixed with the client id in cloud mode. Changes
                // already made to workResume are kept.
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", ex);
            }
        }
        /// <summary>
        /// Records fault absences when the employee's required number of movements (2 or 4) was not
        /// met.
        /// </summary>
        public void HandleMandatoryMovements(Guid idEmployees, EmployeeParameterSettings employeeParameters, List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (schedule.EmployeeHasSchedule)//tem horario
            {
                // MandatoryToMake2Movements is checked first. MandatoryToMake4Movements applies
                // only when the 2-movement setting is off.
                if (employeeParameters.MandatoryToMake2Movements)
                {
                    if (todayTimeMovementsList.Count == 1)//1 falta
                    {
                        // The fault covers the second half of the expected day, ending at
                        // ExitHourDate. Example: 8h expected and exit 18:00 give tsDayHalf 4h and
                        // a fault of 14:00–18:00.
                        TimeSpan tsDayHalf = TimeSpan.FromTicks(schedule.TsExpectedWorkHours.Ticks / 2);
                        DateTime startFault = schedule.ExitHourDate.AddMinutes(-tsDayHalf.TotalMinutes);

                        CheckIfCanAddAbsence(idEmployees, startFault, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);//1 falta metade das horas do dia
                    }
                }
                else if (employeeParameters.MandatoryToMake4Movements)
                {
                    if (todayTimeMovementsList.Count == 1)//3 faltas
                    {
                        // One movement under the 4-movement rule counts as the whole day missed.
                        // TsExpectedWorkHours is passed as an extra argument to this call.
                        CheckIfCanAddAbsence(idEmployees, schedule.EntryHourDate, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, schedule.TsExpectedWorkHours);
                    }
                    else if (todayTimeMovementsList.Count == 2 || todayTimeMovementsList.Count == 3)//2 faltas - menos as 2 entrada/saida da manhã, ou 1 falta - menos a entrada da manhã
                    {
                        // Two or three movements count as the morning done, so only the afternoon
                        // half is recorded, computed the same way as in the 2-movement case.
                        TimeSpan tsDayHalf = TimeSpan.FromTicks(schedule.TsExpectedWorkHours.Ticks / 2);
                        DateTime startFault = schedule.ExitHourDate.AddMinutes(-tsDayHalf.TotalMinutes);

                        CheckIfCanAddAbsence(idEmployees, startFault, schedule.ExitHourDate, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);//metade das horas do dia
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes extra hours as only the time worked before the schedule's entry window or
        /// after its exit window.
        /// </summary>
        public void HandleAllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours(List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, WorkResumeDto workResume)
        {
            if (_logic.Parameters.ParametersDto.AllWorkingTimeOutsideTheSchedulePeriodIsConsideredExtraHours &&
                !schedule.Isento &&
                schedule.EmployeeHasSchedule &&
                todayTimeMovementsList.Count > 0
                &&
                ((!workResume.IsHoliday) || (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                )
            {
                if (schedule.EmployeeHasSchedule && todayTimeMovementsList.Count > 0)
                {
                    // Any extra hours computed before this call are discarded, so
                    // ExtraHoursTimeSpan holds only the time outside the schedule period after
                    // this method.
                    workResume.ExtraHoursTimeSpan = TimeSpan.Zero;
                    for (int i = 0; i < todayTimeMovementsList.Count; i++)
                    {
                        var move = todayTimeMovementsList[i];
                        DateTime d = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, move);
                        if (SharedUtils.IsEntryMovement(move.MovimentType))
                        {
                            // An entry before StartEntryHourDate counts as extra up to
                            // EntryHourDate, or up to an earlier exit right after it. Example:
                            // entry 07:00, EntryHourDate 09:00 and no exit before 09:00 add 2h.
                            if (d < schedule.StartEntryHourDate)
                            {
                                DateTime dExitMax = schedule.EntryHourDate;
                                if (i + 1 < todayTimeMovementsList.Count)
                                {
                                    var moveNext = todayTimeMovementsList[i + 1];
                                    DateTime dNext = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, moveNext);
                                    if (dNext < schedule.EntryHourDate && SharedUtils.IsExitMovement(moveNext.MovimentType))
                                    {
                                        dExitMax = dNext;
                                    }

                                }

                                workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Add(dExitMax - d);
                            }
                        }
                        else if (SharedUtils.IsExitMovement(move.MovimentType))
                        {
                            // An exit after StopExitHourDate counts as extra from ExitHourDate, or
                            // from a later entry just before it. Example: ExitHourDate 18:00, an
                            // exit at 20:00 and a previous entry at 17:00 (not after 18:00) add
                            // 2h.
                            if (d > schedule.StopExitHourDate)
                            {
                                DateTime dEntryMax = schedule.ExitHourDate;
                                if (i > 0)
                                {
                                    var moveBefore = todayTimeMovementsList[i - 1];
                                    DateTime dBefore = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, moveBefore);
                                    if (dBefore > schedule.ExitHourDate && SharedUtils.IsEntryMovement(moveBefore.MovimentType))
                                    {
                                        dEntryMax = dBefore;
                                    }
                                }

                                workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Add(d - dEntryMax);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts one hour from positive extra hours once, if any movement is at 20:00 or later
        /// or falls on a different day of the month than the first movement.
        /// </summary>
        public void HandleDiscountOneHourDinnerAfter20h(List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume)
        {
            if (_logic.Parameters.ParametersDto.DiscountOneHourDinnerAfter20h)
            {
                if (workResume.ExtraHoursTimeSpan.TotalSeconds > 0)
                {
                    try
                    {
                        // DateTime.Now is only an initial value. It is replaced by the first
                        // movement's time on the first iteration, before any comparison.
                        DateTime dayStart = DateTime.Now;
                        for (int i = 0; i < todayTimeMovementsList.Count; i++)
                        {
                            var move = todayTimeMovementsList[i];
                            DateTime d = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, move);
                            if (i == 0)// primeira batida
                            {
                                dayStart = d;
                            }
                            // Example: first movement 08:00 and a later movement at 20:15 take 1h
                            // off the extra hours. The break stops any further subtraction on the
                            // same day.
                            if (d.Hour >= 20 || d.Day != dayStart.Day)
                            {
                                workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(TimeSpan.FromHours(1));
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error discountOneHourDinnerAfter20h, for employee(id):  ", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes effective hours without the minutes gained by entering early or leaving late
        /// inside the schedule's tolerance windows.
        /// </summary>
        public void HandleToleranceTimeDoesNotCountToEffectiveHours(WorkResumeDto workResume, ScheduleDto schedule, bool halfHoliday, List<MovementDto> todayTimeMovementsList, TimeSpan tsExpectedWorkHours)
        {
            if (_logic.Parameters.ParametersDto.ToleranceTimeDoesNotCountToEffectiveHours && !schedule.Isento)
            {
                // Runs on normal days, on half holidays, and on holidays that
                // HolidayAsNormalDayIfEmployeeHasSchedule turns into normal days.
                if (!workResume.IsHoliday || workResume.IsHoliday & halfHoliday ||
                    (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule)
                    )
                {
                    if (schedule.EmployeeHasSchedule) // tem horario
                    {
                        try
                        {
                            // The calculation starts from the full effective hours, and only the
                            // result is written back to EfectiveWorkHoursTimeSpan.
                            var horasEfetuadas = workResume.FullEfectiveWorkHoursTimeSpan;
                            foreach (var move in todayTimeMovementsList)
                            {
                                DateTime d = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, move);
                                // A movement inside the entry window but before EntryHourDate is
                                // deducted. Example: EntryHourDate 09:00 and a movement at 08:50
                                // remove 10 min. The check does not look at the movement type.
                                if (d >= schedule.StartEntryHourDate && d <= schedule.StopEntryHourDate)
                                {
                                    var entryddif = (schedule.EntryHourDate - d).TotalMinutes;
                                    if (entryddif > 0)
                                    {
                                        horasEfetuadas = horasEfetuadas.Subtract(TimeSpan.FromMinutes(entryddif));
                                    }
                                }

                                // A movement inside the exit window after ExitHourDate is
                                // deducted. Example: ExitHourDate 18:00 and a movement at 18:10
                                // remove 10 min.
                                if (d >= schedule.StartExitHourDate && d <= schedule.StopExitHourDate)
                                {
                                    double exitdDiff = (d - schedule.ExitHourDate).TotalMinutes;
                                    if (exitdDiff > 0)
                                    {
                                        horasEfetuadas = horasEfetuadas.Subtract(TimeSpan.FromMinutes(exitdDiff));
                                    }
                                }
                            }
                            // Effective hours are capped at the expected hours passed in by the
                            // caller, so they can never exceed tsExpectedWorkHours.
                            if (horasEfetuadas > tsExpectedWorkHours)
                            {
                                horasEfetuadas = tsExpectedWorkHours;
                            }
                            workResume.EfectiveWorkHoursTimeSpan = horasEfetuadas;
                        }
                        catch (Exception ex)
                        {
                            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error extraHoursDiscountTolerancePeriod:  ", ex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Caps the day's positive extra hours, first by a per-day limit for working or non-working
        /// days, then by week, month and year limits. Each cap works on the result of the one
        /// before.
        /// </summary>
        public void HandleExtraHoursLimits(DateTime date, WorkResumeDto workResume, ScheduleDto schedule, Guid idEmployees)
        {
            // The per-working-day cap (in hours) applies only when the employee has a schedule,
            // and on a holiday only when it is treated as a normal day.
            if (_logic.Parameters.ParametersDto.MaxExtraHoursWorkDays > 0 &&
            schedule.EmployeeHasSchedule)
            {
                if (!workResume.IsHoliday ||
                    (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule)
                    )
                {
                    var tsExtra = workResume.ExtraHoursTimeSpan;
                    if (tsExtra.TotalMinutes > 0)
                    {
                        // Example: MaxExtraHoursWorkDays 2 gives 120 min, so 150 min of extra
                        // becomes 120.
                        int stopMinutes = (_logic.Parameters.ParametersDto.MaxExtraHoursWorkDays * 60);
                        tsExtra = workResume.ExtraHoursTimeSpan;
                        if (tsExtra.TotalMinutes > stopMinutes)
                        {
                            workResume.ExtraHoursTimeSpan = TimeSpan.FromMinutes(stopMinutes);
                        }
                    }
                }
            }

            if (_logic.Parameters.ParametersDto.MaxExtraHoursNotWorkDays > 0)
            {
                // The non-working-day cap applies when the employee has no schedule or the day is
                // a holiday. A holiday treated as normal can therefore be capped by both limits.
                if (!schedule.EmployeeHasSchedule || workResume.IsHoliday)
                {
                    var tsExtra = workResume.ExtraHoursTimeSpan;
                    if (tsExtra.TotalMinutes > 0)
                    {
                        int stopMinutes = (_logic.Parameters.ParametersDto.MaxExtraHoursNotWorkDays * 60);
                        tsExtra = workResume.ExtraHoursTimeSpan;
                        if (tsExtra.TotalMinutes > stopMinutes)
                        {
                            workResume.ExtraHoursTimeSpan = TimeSpan.FromMinutes(stopMinutes);
                        }
                    }
                }
            }

            if (_logic.Parameters.ParametersDto.MaxExtraHoursWeek > 0)
            {
                var tsExtra = workResume.ExtraHoursTimeSpan;
                if (tsExtra.TotalMinutes > 0)
                {
                    int stopMinutes = 0;
                    stopMinutes = (_logic.Parameters.ParametersDto.MaxExtraHoursWeek * 60);
                    // DayOfWeek counts Sunday as 0, so the week starts on Sunday at midnight. For
                    // a Wednesday, 3 days are subtracted. The range ends one second before the
                    // current day, so only earlier days are summed.
                    DateTime startWeek = date.Date.AddDays(-(int)date.DayOfWeek);
                    DateTime stopWeek = startWeek.Date.AddDays(7).AddSeconds(-1);
                    if (stopWeek > date)
                    {
                        stopWeek = date.Date.AddSeconds(-1);
                    }

                    // The stored work resumes of the earlier days in the range are read from the
                    // database, and their extra minutes are added up, each truncated to whole
                    // minutes.
                    var workResumeExtraListWeek = _logic.Database.GetWorkResumeListDto(new List<Guid> { idEmployees }, startWeek, stopWeek);
                    int totalExtraHoursWeek = 0;
                    foreach (var work in workResumeExtraListWeek)
                    {
                        totalExtraHoursWeek += (int)work.ExtraHoursTimeSpan.TotalMinutes;
                    }

                    var tsExtra1 = workResume.ExtraHoursTimeSpan;
                    // Example: limit 10h is 600 min, earlier days hold 540 and today has 90. 630
                    // is over 600, so today becomes 60 min.
                    if (totalExtraHoursWeek + tsExtra1.TotalMinutes > stopMinutes)
                    {
                        int dif = stopMinutes - totalExtraHoursWeek;
                        workResume.ExtraHoursTimeSpan = TimeSpan.FromMinutes(dif);
                    }
                }
            }

            if (_logic.Parameters.ParametersDto.MaxExtraHoursMonth > 0)
            {
                var tsExtra = workResume.ExtraHoursTimeSpan;
                if (tsExtra.TotalMinutes > 0)
                {
                    int stopMinutes = (_logic.Parameters.ParametersDto.MaxExtraHoursMonth * 60);
                    // The month range runs from the first of the month up to the second before the
                    // current day, and it is summed and capped the same way as the week.
                    DateTime startMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                    DateTime stopMonth = startMonth.AddMonths(1).AddSeconds(-1);
                    if (stopMonth > date)
                    {
                        stopMonth = date.Date.AddSeconds(-1);
                    }

                    var workResumeExtraListMonth = _logic.Database.GetWorkResumeListDto(new List<Guid> { idEmployees }, startMonth, stopMonth);
                    int totalExtraHoursMonth = 0;
                    foreach (var work in workResumeExtraListMonth)
                    {
                        totalExtraHoursMonth += (int)work.ExtraHoursTimeSpan.TotalMinutes;
                    }

                    var tsExtra1 = workResume.ExtraHoursTimeSpan;
                    if (totalExtraHoursMonth + tsExtra1.TotalMinutes > stopMinutes)
                    {
                        int dif = stopMinutes - totalExtraHoursMonth;
                        workResume.ExtraHoursTimeSpan = TimeSpan.FromMinutes(dif);
                    }
                }

            }

            if (_logic.Parameters.ParametersDto.MaxExtraHoursYear > 0)
            {
                var tsExtra = workResume.ExtraHoursTimeSpan;
                if (tsExtra.TotalMinutes > 0)
                {
                    int stopMinutes = (_logic.Parameters.ParametersDto.MaxExtraHoursYear * 60);
                    // The year range runs from January 1st up to the second before the current
                    // day, and it is summed and capped the same way as the week and month.
                    DateTime startYear = new DateTime(date.Year, 1, 1, 0, 0, 0);
                    DateTime stopYear = startYear.AddYears(1).AddSeconds(-1);
                    if (stopYear > date)
                    {
                        stopYear = date.Date.AddSeconds(-1);
                    }

                    var workResumeExtraListYear = _logic.Database.GetWorkResumeListDto(new List<Guid> { idEmployees }, startYear, stopYear);
                    int totalExtraHoursYear = 0;
                    foreach (var work in workResumeExtraListYear)
                    {
                        totalExtraHoursYear += (int)work.ExtraHoursTimeSpan.TotalMinutes;
                    }

                    var tsExtra1 = workResume.ExtraHoursTimeSpan;
                    if (totalExtraHoursYear + tsExtra1.TotalMinutes > stopMinutes)
                    {
                        int dif = stopMinutes - totalExtraHoursYear;
                        workResume.ExtraHoursTimeSpan = TimeSpan.FromMinutes(dif);
                    }
                }
            }
        }
    }
}
