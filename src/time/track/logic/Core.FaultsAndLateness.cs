/*
 * Works out faults, lateness, expected break time and weekly hour balances for an employee, and
 * records system faults as absences. For weekly schedules,
 * CheckAbsencesAndExtraHoursOnWeekSchedule takes the Monday-to-Sunday window around a date and
 * lowers the weekly target for excused time. It compares the target with the worked and extra
 * minutes from the work resume, then books the shortfall as fault absences through
 * CheckIfCanAddAbsence or books the surplus as extra hours. VerifyFault and VerifyLate set the
 * fault flag and late time on a WorkResumeDto, with GetLateTime, GetCurrentAbsence and
 * GetLateAfterAbsence taking absences and breaks out of the lateness. The absence list passed
 * between these methods is shared state: CheckIfCanAddAbsence appends each absence it creates, so
 * later overlap checks on the same list see it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using time.track.utils;
using DataLayer;
using System.Data;
using System.Net.NetworkInformation;
using time.track.logic.Dtos;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DevExpress.XtraReports.UI;
using System.Collections;

namespace time.track.logic
{
   public partial class Core
    {
        /// <summary>
        /// Regista Faltas e abonos no plano semanal
        /// </summary>
        /// <param name="employeesWorkResumeInformation"></param>
        /// <param name="date"></param>
        /// <param name="schedule"></param>
        /// <param name="listAbsencesOfDay"></param>
        public void CheckAbsencesAndExtraHoursOnWeekSchedule(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay)
        {
            // Nothing happens unless the schedule is weekly and the parameter for exempt schedules
            // is on; no faults or extra hours are changed otherwise.
            if (schedule.WeekSchedule && _logic.Parameters.ParametersDto.AddAbsencesAndExtraHoursInExemptSchedules)
            {
                // The window starts at midnight and ends at 23:59:59 of the same day; the switch
                // below stretches both ends to the whole week.
                DateTime startDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                DateTime endDate = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);

                // Moves the start back to Monday and the end forward to Sunday. For example, a
                // Wednesday the 10th gives Monday the 8th at 00:00 through Sunday the 14th at
                // 23:59:59.
                switch (date.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        startDate = startDate.AddDays(0);
                        endDate = endDate.AddDays(6);
                        break;
                    case DayOfWeek.Tuesday:
                        startDate = startDate.AddDays(-1);
                        endDate = endDate.AddDays(5);
                        break;
                    case DayOfWeek.Wednesday:
                        startDate = startDate.AddDays(-2);
                        endDate = endDate.AddDays(4);
                        break;
                    case DayOfWeek.Thursday:
                        startDate = startDate.AddDays(-3);
                        endDate = endDate.AddDays(3);
                        break;
                    case DayOfWeek.Friday:
                        startDate = startDate.AddDays(-4);
                        endDate = endDate.AddDays(2);
                        break;
                    case DayOfWeek.Saturday:
                        startDate = startDate.AddDays(-5);
                        endDate = endDate.AddDays(1);
                        break;
                    case DayOfWeek.Sunday:
                        startDate = startDate.AddDays(-6);
                        endDate = endDate.AddDays(0);
                        break;
                }

                TimeSpan totalTimeMustWorkedInWeek = TimeSpan.FromMinutes(schedule.MinutesMinWeekWorkHours);
                var toleranceIsento = schedule.ToleranceWeekIsento.TimeOfDay;
                // The weekly target is spread over five weekdays, so 2400 minutes (40 hours) gives
                // 8 hours per day. Every skipped or excused weekday below removes this amount.
                var hoursPerDay = totalTimeMustWorkedInWeek.TotalHours / 5;

                // This runs only when the week's Monday falls in an earlier month than the date.
                // The start then moves forward to the first day with a schedule, never past the
                // date. Each weekday skipped takes one day's hours off the target.
                if (startDate.Month != date.Month)
                {
                    DataTable dtEmployeeSchedule;
                    bool isFolga;
                    bool hasWorkPeriod;
                    while (!HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), startDate, out dtEmployeeSchedule, out isFolga, out hasWorkPeriod) && startDate < date)
                    {
                        if (startDate.DayOfWeek == DayOfWeek.Monday || startDate.DayOfWeek == DayOfWeek.Tuesday || startDate.DayOfWeek == DayOfWeek.Wednesday || startDate.DayOfWeek == DayOfWeek.Thursday || startDate.DayOfWeek == DayOfWeek.Friday)
                        {
                            totalTimeMustWorkedInWeek = totalTimeMustWorkedInWeek.Subtract(TimeSpan.FromHours(hoursPerDay));
                        }
                        startDate = startDate.AddDays(1);
                    }
                }

                //Remove faltas do sistema caso exista
                RemoveFaultToAbsences(employeesWorkResumeInformation, startDate, endDate, startDate, false);

                //Elimina extra horas
                _logic.DbMethods.DeleteExtraHoursFromEmployeeOnPeriod($"'{employeesWorkResumeInformation.Employee.IdEmployees}'", startDate, endDate);

                //Percorre todos os dias para rever se é feriado e se o utilizador tinha ferias
                DateTime currentDay = startDate;
                // Days start at midnight and the end is Sunday 23:59:59, so Sunday is still
                // visited. The walk starts from the possibly advanced start date.
                while (currentDay < endDate)
                {
                    DataTable dtEmployeeDaySchedule;
                    // A day with no schedule at all is not skipped here; it still goes through the
                    // absence, vacation and holiday checks below.
                    if (HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), currentDay, out dtEmployeeDaySchedule, out bool isFolgaDay, out bool hasWorkPeriodDay))
                    {
                        // A day that follows a different schedule is outside this weekly plan: one
                        // day's hours come off the target and the day's absences, vacations and
                        // holidays are not looked at.
                        if (dtEmployeeDaySchedule.Rows[0]["idSchedules"].ToString() != schedule.IdSchedules.ToString())
                        {
                            totalTimeMustWorkedInWeek = totalTimeMustWorkedInWeek.Subtract(TimeSpan.FromHours(hoursPerDay));
                            currentDay = currentDay.AddDays(1);
                            continue;
                        }
                    }

                    string filter = string.Empty;
                    filter += employeesWorkResumeInformation.Employee.IdEmployees.ToString();

                    // Reads the absences for this one day, from 00:00 to 23:59:59.
                    var dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(filter, currentDay, currentDay.AddDays(1).AddSeconds(-1), currentDay, true, false, true);

                    for (int i = 0; i < dtAbsences.Rows.Count; i++)
                    {
                        // Only absences that are not system faults lower the target, because they
                        // count as covered time. A 2h30 absence removes 150 minutes. System faults
                        // are skipped so they cannot cancel out the shortfall they were created
                        // for.
                        if (!SharedUtils.IsSystemFault(dtAbsences.Rows[i]["idReason"].ToString(), true))
                        {
                            int hours = Convert.ToInt32(dtAbsences.Rows[i]["hours"]);
                            int minutes = Convert.ToInt32(dtAbsences.Rows[i]["minutes"]);

                            totalTimeMustWorkedInWeek = totalTimeMustWorkedInWeek.Subtract(TimeSpan.FromHours(hours));
                            totalTimeMustWorkedInWeek = totalTimeMustWorkedInWeek.Subtract(TimeSpan.FromMinutes(minutes));
                        }
                    }

                    // A weekday on vacation removes one full day's hours, whatever its length.
                    // Weekend vacation days change nothing.
                    if (currentDay.DayOfWeek != DayOfWeek.Saturday && currentDay.DayOfWeek != DayOfWeek.Sunday && IsEmployeeOnVacations(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), currentDay, out int numAbsenceType))
                    {
                        totalTimeMustWorkedInWeek = totalTimeMustWorkedInWeek.Subtract(TimeSpan.FromHours(hoursPerDay));
                    }

                    // A weekday holiday also removes one day's hours. This check is separate from
                    // the vacation check, so a day that is both is subtracted twice.
                    if (currentDay.DayOfWeek != DayOfWeek.Saturday && currentDay.DayOfWeek != DayOfWeek.Sunday && VerifyHolidays(currentDay, employeesWorkResumeInformation.Employee.IdEmployees.ToString()))
                    {
                        totalTimeMustWorkedInWeek = totalTimeMustWorkedInWeek.Subtract(TimeSpan.FromHours(hoursPerDay));
                    }

                    currentDay = currentDay.AddDays(1);
                }

                // Adds up effective and extra minutes over every work resume row in the week to
                // get the time actually done.
                int totalMinutesEffectiveHoursExtraHoursAdded = 0;
                var dai = _logic.DbMethods.GetWorkResume(startDate, endDate, employeesWorkResumeInformation.Employee.IdEmployees.ToString(), "", false, false, false, false, false, false);
                for (int i = 0; i < dai.Rows.Count; i++)
                {
                    // Both values are read as a time of day, so each row gives hour × 60 + minute,
                    // and the whole-day part is dropped.
                    var effectiveWorkHours = Convert.ToDateTime(dai.Rows[i]["efectiveWorkHours"]);
                    var extraHours = Convert.ToDateTime(dai.Rows[i]["extraHours"]);

                    // With this parameter on, extra hours become today's midnight, whose hour and
                    // minute are zero, so only effective hours count.
                    if (_logic.Parameters.ParametersDto.FullEffectiveHours)
                    {
                        extraHours = DateTime.Now.Date;
                    }

                    //Horas efetivas + extra horas
                    totalMinutesEffectiveHoursExtraHoursAdded += (effectiveWorkHours.Hour * 60 + effectiveWorkHours.Minute + ((extraHours.Hour * 60 + extraHours.Minute) * 1));
                }

                // Positive means a surplus and negative means a shortfall. For example, 2350
                // minutes worked against a 2400-minute target gives -50.
                int difToTimeWorked = (int)(totalMinutesEffectiveHoursExtraHoursAdded - totalTimeMustWorkedInWeek.TotalMinutes);

                //Verifica a tolerância para o regime isento, ou seja se faltou pouco para cumprir as horas passa para +0
                if (new DateTime(toleranceIsento.Ticks).TimeOfDay.TotalMinutes > 0)
                {
                    // The size of the difference must be strictly below the tolerance. With 00:30,
                    // a difference of -20 becomes 0, but -30 stays -30. This applies to both
                    // shortfalls and surpluses.
                    if ((difToTimeWorked < 0 ? difToTimeWorked * -1 : difToTimeWorked) < new DateTime(toleranceIsento.Ticks).TimeOfDay.TotalMinutes)
                    {
                        //Atenção se falta não concretiza as horas nem faz extras e se faz extras concretiza as horas
                        difToTimeWorked = 0;
                    }
                }

                if (difToTimeWorked < 0)
                {
                    //Colaborador faltou
                    //Adiciona faltas sistemas aos dias que faltou cumprir as horas
                    if (endDate < DateTime.Now)
                    {
                        difToTimeWorked *= -1;
                        // The cast drops fractional hours, so 7.5 hours per day gives 420 minutes,
                        // not 450.
                        int totalMinutesOneWorkDay = ((int)hoursPerDay) * 60;

                        // Walks backwards from Sunday, so the shortfall lands on the latest
                        // scheduled days first.
                        currentDay = endDate.Date;

                        while (currentDay >= startDate)
                        {
                            if (difToTimeWorked <= 0)
                                break;

                            if (HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), currentDay, out var dtDaySchedule, out var hasWorkPeriod, out var isFolga))
                            {
                                DateTime start = Convert.ToDateTime(dtDaySchedule.Rows[0]["startOfDay"]);
                                DateTime end = Convert.ToDateTime(dtDaySchedule.Rows[0]["endOfDay"]);

                                int minutesToRegistAbsence;
                                // Each scheduled day takes at most one day's minutes. A 600-minute
                                // shortfall with 480-minute days puts 480 on the latest day and
                                // 120 on the one before. The share is used up here even if
                                // CheckIfCanAddAbsence later finds an overlap and adds nothing.
                                if (difToTimeWorked > totalMinutesOneWorkDay)
                                {
                                    minutesToRegistAbsence = totalMinutesOneWorkDay;
                                    difToTimeWorked = difToTimeWorked - totalMinutesOneWorkDay;
                                }
                                else
                                {
                                    minutesToRegistAbsence = difToTimeWorked;
                                    difToTimeWorked = 0;
                                }

                                List<Guid> guids = new List<Guid>() { employeesWorkResumeInformation.Employee.IdEmployees };
                                // For the day being processed, the caller's list is used, so a new
                                // absence is appended where the caller can see it. Other days load
                                // their absences from the database for that day's schedule span.
                                List<AbsenceWithReasonDto> listAbsencesOfDayToCheck = currentDay.Date == date.Date ? listAbsencesOfDay : _logic.Database.GetAbsencesWithReasonListDto(guids, start, end);

                                // The schedule date is set to the day being processed because
                                // CheckIfCanAddAbsence files the absence under schedule.Date.Date.
                                Schedules s = new Schedules(_logic, dtDaySchedule.Rows[0]["idSchedules"].ToString());
                                s.SchedulesDto.Date = currentDay;

                                TimeSpan t = TimeSpan.Zero;
                                // The fault covers the last minutes before the end of the
                                // scheduled day. An end of 18:00 with 120 minutes gives 16:00 to
                                // 18:00. No break is taken out, and the running total in t is not
                                // used afterwards.
                                TimeSpan timeToAddInAbsences = CheckIfCanAddAbsence(employeesWorkResumeInformation.Employee.IdEmployees, end.AddMinutes(-minutesToRegistAbsence), end, Oids.idReasonsFault, false, false, s.SchedulesDto, listAbsencesOfDayToCheck, ref t);

                                if (timeToAddInAbsences.TotalMinutes > 0)
                                {
                                    // Only other days have their work resume absence info
                                    // refreshed here; the processed date is not updated by this
                                    // method.
                                    if (currentDay.Date != date.Date)
                                    {
                                        var wr = _logic.Database.GetWorkResumeListDto(new List<Guid>() { employeesWorkResumeInformation.Employee.IdEmployees }, currentDay, SharedUtils.GetEndDay(currentDay)).FirstOrDefault();

                                        if (wr != null)
                                        {
                                            UpdateAbsencesInfo(wr, currentDay, listAbsencesOfDayToCheck);
                                        }

                                    }
                                }
                            }

                            currentDay = currentDay.AddDays(-1);
                        }
                    }
                }
                else if (difToTimeWorked > 0)
                {
                    // The whole surplus goes to the latest day in the week that has a schedule,
                    // and only once. Unlike shortfalls, this is not held back until the week has
                    // ended.
                    currentDay = endDate.Date;

                    while (currentDay >= startDate && difToTimeWorked > 0)
                    {
                        if (HasEmployeeSchedule(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), currentDay, out var dtDaySchedule, out var hasWorkPeriod, out var isFolga))
                        {
                            AddExtraHoursWeekSchedule(employeesWorkResumeInformation, currentDay, TimeSpan.FromMinutes(difToTimeWorked));
                            break;
                        }
                        currentDay = currentDay.AddDays(-1);
                    }
                }
            }
        }

        /// <summary>
        /// Verifica se o utilizador falta
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="todayTimeMovementsList"></param>
        /// <param name="workResume"></param>
        public void VerifyFault(ScheduleDto schedule, List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume)
        {
            //Se não tiver horário e o registo for apenas pelo ponto armazena que usuario marcou em todo o caso não falta
            if (!schedule.EmployeeHasSchedule)
            {
                // Without a schedule the employee is never marked as at fault, even with no
                // movements.
                workResume.Fault = false;
                return;
            }

            // An exempt schedule has no hours to match against, so any movement on the day counts
            // as presence and none counts as a fault.
            if (schedule.Isento)
            {
                //Se o tipo de horario não marcavel e marcou ponto número dia passa a 0
                //Se o tipo de horario é marcavel e não marcou ponto número dia passa a 1
                if (todayTimeMovementsList != null && todayTimeMovementsList.Count > 0)
                {

                    workResume.Fault = false;
                    return;
                }
                else
                {
                    workResume.Fault = true;
                    return;
                }
            }

            //Se o utilizador não marca fica com número de dias de falta igual a um
            if (todayTimeMovementsList == null || todayTimeMovementsList.Count == 0)
            {
                workResume.Fault = true;
                return;
            }

            // Movements outside the scheduled start and end, both ends included, do not count. A
            // day with only such movements is still a fault.
            IEnumerable<MovementDto> todayWorkMovements = todayTimeMovementsList.Where(row => row.Date >= schedule.StartOfDay && row.Date <= schedule.EndOfDay);

            workResume.Fault = !todayWorkMovements.Any();
        }

        /// <summary>
        /// Faz a verificação dos atrasos e os registos de tempo para atraso
        /// </summary>
        /// <param name="listAbsencesOfDay"></param>
        /// <param name="todayTimeMovementsList"></param>
        /// <param name="schedule"></param>
        /// <param name="workResume"></param>
        public void VerifyLate(List<AbsenceWithReasonDto> listAbsencesOfDay, List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, WorkResumeDto workResume)
        {
            // Só avalia atraso se o horário não é isento e tem movimentos de entrada
            if (!schedule.EmployeeHasSchedule || schedule.Isento || todayTimeMovementsList == null || todayTimeMovementsList.Count == 0)
                return;

            // Returns at the first entry on or before the stop-entry time, which leaves the late
            // time unchanged. A late entry is only measured when it is first in the list, so a
            // later late entry after an exit records nothing.
            foreach (MovementDto timeMovementDto in todayTimeMovementsList)
            {
                try
                {
                    if (SharedUtils.IsEntryMovement(timeMovementDto.MovimentType))
                    {
                        // Late time is measured from the scheduled entry when
                        // ToleranceCountToLateEntry is on, otherwise from the end of tolerance.
                        // With an entry of 09:00, a stop of 09:15 and a movement at 09:20, this
                        // gives 20 or 5 minutes. Only the first break of the schedule is passed
                        // on.
                        if (timeMovementDto.Date <= schedule.StopEntryHourDate)
                            return;
                        else if (timeMovementDto.Date > schedule.StopEntryHourDate && todayTimeMovementsList.IndexOf(timeMovementDto) == 0)
                                workResume.LateTimeTimeSpan = GetLateTime(timeMovementDto.Date, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? schedule.EntryHourDate : schedule.StopEntryHourDate, listAbsencesOfDay, schedule.BreaksList?.FirstOrDefault());
                    }
                }
                catch (Exception ex)
                {
                    // An error in one movement is logged and the loop goes on with the next one.
                    Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "ApplicationCore (verifyFault) - Verifying mov type.", ex);
                }
            }
        }

        /// <summary>
        /// Retorna o tempo de atraso
        /// </summary>
        /// <param name="movementDate"></param>
        /// <param name="dateToCompare"></param>
        /// <param name="listAbsencesOfDay"></param>
        /// <param name="breakDto"></param>
        /// <returns></returns>
        public TimeSpan GetLateTime(DateTime movementDate, DateTime dateToCompare, List<AbsenceWithReasonDto> listAbsencesOfDay, BreakDto breakDto)
        {
            // Lateness is taken as plain elapsed time when the day has no absences, or when the
            // absence in effect at the movement has the late reason itself.
            bool lateCalc = false;

            if (listAbsencesOfDay == null || listAbsencesOfDay.Count == 0)
                lateCalc = true;

            AbsenceWithReasonDto absenceDto = null;
            if (!lateCalc)
            {
                absenceDto = GetCurrentAbsence(listAbsencesOfDay, movementDate);
                if (absenceDto != null && absenceDto.Reason.IdReasons == Oids.idReasonsLate)
                    lateCalc = true;
            }

            if (lateCalc)
            {
                // When breaks count as late time, or there is no break, the result is the plain
                // difference.
                if (_logic.Parameters.ParametersDto.BreakCountToLateTime || breakDto == null)
                {
                    return movementDate - dateToCompare;
                }
                else
                {
                    // Only the part of the break before the movement comes off. With a reference
                    // of 09:00 and a break from 10:00 to 10:30, a movement at 10:15 gives 75 − 15
                    // = 60, and one at 11:00 gives 120 − 30 = 90. A movement exactly at a break
                    // edge fails both strict tests and gets the plain difference.
                    if (movementDate > breakDto.EntryHourDate && movementDate < breakDto.ExitHourDate)
                        return movementDate - dateToCompare - (movementDate - breakDto.EntryHourDate);
                    else if (movementDate > breakDto.EntryHourDate && movementDate > breakDto.ExitHourDate)
                        return movementDate - dateToCompare - (breakDto.ExitHourDate - breakDto.EntryHourDate);
                    else
                        return movementDate - dateToCompare;
                }
            }

            TimeSpan totalLate = TimeSpan.Zero;

            TimeSpan tsBeforeStartAbsence = TimeSpan.Zero;

            if (absenceDto == null)
                absenceDto = GetCurrentAbsence(listAbsencesOfDay, movementDate);

            if (absenceDto == null)
                return movementDate - dateToCompare;

            // This stays zero when the absence starts at or before the reference time, so it is
            // never negative.
            if (absenceDto.Absence.StartDate > dateToCompare)
            {
                tsBeforeStartAbsence = absenceDto.Absence.StartDate.Subtract(dateToCompare);

            }

            // GetCurrentAbsence only returns absences that started by the movement, so the
            // movement is either inside the absence or after it. Inside, only the gap before the
            // absence is late. With a reference of 09:00, an absence from 09:30 to 11:00 and a
            // movement at 10:00, the result is 30 minutes.
            if (movementDate >= absenceDto.Absence.StartDate && movementDate <= absenceDto.Absence.EndDate)
            {
                totalLate = totalLate.Add(tsBeforeStartAbsence);
            }

            // After the absence, the gap after its end is added as well. In the same example, a
            // movement at 11:20 gives 30 + 20 = 50 minutes.
            if (movementDate > absenceDto.Absence.EndDate)
            {
                if (breakDto == null)
                {
                    TimeSpan tsAfterEndAbsence = movementDate.Subtract(absenceDto.Absence.EndDate);

                    if (tsBeforeStartAbsence >= TimeSpan.Zero)
                    {
                        totalLate = totalLate.Add(tsBeforeStartAbsence);
                    }
                    if (tsAfterEndAbsence >= TimeSpan.Zero)
                    {
                        totalLate = totalLate.Add(tsAfterEndAbsence);
                    }
                }
                else
                {
                    // With a break, the time after the absence leaves out the break window. See
                    // GetLateAfterAbsence.
                    TimeSpan tsAfterEndAbsence = GetLateAfterAbsence(breakDto, movementDate, absenceDto.Absence.EndDate);

                    if (tsBeforeStartAbsence >= TimeSpan.Zero)
                    {
                        totalLate = totalLate.Add(tsBeforeStartAbsence);
                    }
                    if (tsAfterEndAbsence >= TimeSpan.Zero)
                    {
                        totalLate = totalLate.Add(tsAfterEndAbsence);
                    }
                }
            }

            return totalLate;
        }

        /// <summary>
        /// Retorna o abono atual
        /// </summary>
        /// <param name="listAbsencesOfDay"></param>
        /// <param name="mov"></param>
        /// <returns></returns>
        public AbsenceWithReasonDto GetCurrentAbsence(List<AbsenceWithReasonDto> listAbsencesOfDay, DateTime mov)
        {
            // Returns the first absence in list order that has started by mov, not the latest one,
            // and ignores its end. An absence with no reason is skipped. A null list throws.
            foreach (AbsenceWithReasonDto p in listAbsencesOfDay)
            {
                if (p.Reason == null)
                    continue;
                if (mov >= p.Absence.StartDate)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Retorna o Atraso apos tentativas de registo
        /// </summary>
        /// <param name="brk"></param>
        /// <param name="movDate"></param>
        /// <param name="absenceStop"></param>
        /// <returns></returns>
        public TimeSpan GetLateAfterAbsence(BreakDto brk, DateTime movDate, DateTime absenceStop)
        {
            // With a break from 12:00 to 13:00 and an absence ending at 11:00: a movement at 11:40
            // gives 40, one at 12:30 gives 60 (up to the break start), and one at 13:20 gives 20 +
            // 60 = 80. The whole break window is left out, not its TsDuration.
            if (movDate <= brk.EntryHourDate && movDate >= absenceStop)
            {
                return movDate.Subtract(absenceStop);
            }
            else if (movDate >= brk.EntryHourDate && movDate <= brk.ExitHourDate && brk.EntryHourDate >= absenceStop)
            {
                // Inside the break, only the time from the absence end to the break start counts.
                return brk.EntryHourDate.Subtract(absenceStop);
            }
            else
            {
                // If the absence ends after the break starts and the movement comes before the
                // break ends, no branch matches and the result is zero.
                if (movDate >= brk.ExitHourDate)
                {
                    TimeSpan val = TimeSpan.Zero;
                    val = val.Add(movDate.Subtract(brk.ExitHourDate));

                    if (brk.EntryHourDate >= absenceStop)
                    {
                        val = val.Add(brk.EntryHourDate.Subtract(absenceStop));
                    }
                    return val;
                }
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Verfica se é necessario adicionar tempo de pausa
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="workResume"></param>
        public void GetExpectedBreakTimeFromSchedule(ScheduleDto schedule, WorkResumeDto workResume)
        {
            // Both values are reset first, so a WorkResumeDto reused across calls does not keep
            // break time from an earlier schedule.
            workResume.ExpectedBreakHoursTimeSpan = TimeSpan.Zero;
            workResume.BreakHoursToRemoveTimeSpan = TimeSpan.Zero;

            // An exempt schedule uses its single fixed break time for both the expected time and
            // the time to remove, and ignores the break list.
            if (schedule.Isento)
            {
                workResume.ExpectedBreakHoursTimeSpan = schedule.TsIsentoBreakTime;
                workResume.BreakHoursToRemoveTimeSpan = schedule.TsIsentoBreakTime;
                return;
            }

            // Every break adds to the expected time, but only breaks flagged
            // CountToRemoveLunchHour add to the time taken off the worked hours.
            if (schedule.BreaksList != null && schedule.BreaksList.Count > 0)
            {
                foreach (BreakDto b in schedule.BreaksList)
                {
                    workResume.ExpectedBreakHoursTimeSpan += b.TsDuration;


                    if (b.CountToRemoveLunchHour) //Caso a pausa do lanche não seja para retirar, permite retirar horas ao valor final
                        workResume.BreakHoursToRemoveTimeSpan += b.TsDuration;
                }
            }
        }

        /// <summary>
        /// Valida a hora de mudança e o horário anterior e posterior de forma a caso um colaborador não tenha horário definido as horas para a mudança de dia reflitam o dia anterior
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <param name="date"></param>
        /// <param name="hourToChangeDay"></param>
        /// <param name="startPreviousDay"></param>
        /// <returns></returns>
        public DateTime VerifyHourToChangeDayWithoutSchedule(string idEmployee, DateTime date, DateTime hourToChangeDay, out bool startPreviousDay)
        {
            // If neither neighbouring day has a schedule, the hour passed in comes back unchanged
            // and startPreviousDay is false.
            startPreviousDay = false;

            DataTable dtSchedule;

            // The previous day's schedule wins. The next day is only looked at when the previous
            // day has none. If the previous day's call succeeds but returns no rows, the next day
            // is not tried.
            if (HasEmployeeSchedule(idEmployee, date.AddDays(-1), out dtSchedule, out var _, out var _))
            {
                if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                {
                    hourToChangeDay = Convert.ToDateTime(dtSchedule.Rows[0]["hourToChangeDay"]);
                    startPreviousDay = Convert.ToBoolean(dtSchedule.Rows[0]["startPreviousDay"]);
                }
            }
            else if (HasEmployeeSchedule(idEmployee, date.AddDays(1), out dtSchedule, out var _, out var _))
            {
                if (dtSchedule != null && dtSchedule.Rows.Count > 0)
                {
                    hourToChangeDay = Convert.ToDateTime(dtSchedule.Rows[0]["hourToChangeDay"]);
                    startPreviousDay = Convert.ToBoolean(dtSchedule.Rows[0]["startPreviousDay"]);
                }
            }
            return hourToChangeDay;
        }

        /// <summary>
        /// Se estiver abonos de falta de utizador remove faltas do sistema e devolve horas
        /// </summary>
        public void RemoveFaultToAbsences(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime startDate, DateTime endDate, DateTime date, bool isento)
        {
            // Without a cached absence list, the database decides which absences in the window are
            // removable, and every row it returns is deleted.
            if (employeesWorkResumeInformation.AbsencesList == null)
            {

                DataTable allAbsences = _logic.DbMethods.GetEmployeeAbsencesToRemove(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), startDate, endDate, date, isento);

                if (allAbsences != null && allAbsences.Rows.Count > 0)
                {
                    foreach (DataRow drAbsences in allAbsences.Rows)
                    {
                        _logic.DbMethods.delEmployeeAbsences(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), drAbsences["idAbsences"].ToString());
                    }
                }

            }
            else
            {
                // With a cached list, candidates have no comments and overlap the window: they
                // start inside it, or contain its start, or contain its end.
                List<AbsenceWithReasonDto> listAbsencesOriginalSystem = employeesWorkResumeInformation.AbsencesList.Where(x => string.IsNullOrEmpty(x.Absence.Comments)
                                                                                                                        && ((x.Absence.StartDate >= startDate && x.Absence.StartDate <= endDate)
                                                                                                                        || (startDate >= x.Absence.StartDate && startDate <= x.Absence.EndDate)
                                                                                                                        || (endDate >= x.Absence.StartDate && endDate <= x.Absence.EndDate))).ToList();

                if (listAbsencesOriginalSystem.Count > 0)
                {
                    foreach (var item in listAbsencesOriginalSystem)
                    {
                        // Only system faults among the candidates are deleted, and only in the
                        // database by id. The entries are not removed from AbsencesList by this
                        // method.
                        if (SharedUtils.IsSystemFault(item.Absence.Reason, true))
                        {
                            _logic.DbMethods.delEmployeeAbsences(employeesWorkResumeInformation.Employee.IdEmployees.ToString(), item.Absence.IdAbsences.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifica o tempo a marcar no abono
        /// </summary>
        /// <param name="idEmployees"></param>
        /// <param name="startAbsenceDate"></param>
        /// <param name="endAbsenceDate"></param>
        /// <param name="idReason"></param>
        /// <param name="checkBreakForLate"></param>
        /// <param name="checkBreakForEarlyExit"></param>
        /// <param name="schedule"></param>
        /// <param name="listAbsencesOfDay"></param>
        /// <param name="tsTotalAbsences"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public TimeSpan CheckIfCanAddAbsence(Guid idEmployees, DateTime startAbsenceDate, DateTime endAbsenceDate, Guid idReason, bool checkBreakForLate, bool checkBreakForEarlyExit, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences, TimeSpan? ts = null)
        {
            TimeSpan tsTimePending = new TimeSpan();
            // Any existing absence that starts inside the window, ends inside it or covers it
            // entirely blocks the new one. The method then returns zero and adds nothing.
            if (listAbsencesOfDay.Where(x => (x.Absence.StartDate >= startAbsenceDate && x.Absence.StartDate < endAbsenceDate) || (x.Absence.EndDate > startAbsenceDate && x.Absence.EndDate <= endAbsenceDate) || (x.Absence.StartDate < startAbsenceDate && x.Absence.EndDate > endAbsenceDate)).ToList().Count == 0)
            {
                // When ts is given it replaces the window length as the time to book, but the
                // break deductions below still come off it.
                if (!ts.HasValue)
                {
                    tsTimePending = endAbsenceDate - startAbsenceDate;
                }
                else
                {
                    tsTimePending = ts.Value;
                }



                // Break time is only taken out of lateness when breaks do not count as late time.
                if (checkBreakForLate && !_logic.Parameters.ParametersDto.BreakCountToLateTime)
                {
                    foreach (BreakDto br in schedule.BreaksList)
                    {
                        //só removo o tempo de pausa numa situação caso esteja em pausa e endAbsencesDate for superior a EntryHourDate, caso endAbsencesDate inferior e ExitHourDate superior para que não lançe faltas
                        if (endAbsenceDate > br.EntryHourDate && endAbsenceDate > br.ExitHourDate)
                        {
                            // Only the absence end is compared, so any break that ended before it
                            // loses its window length, capped at TsDuration. This includes a break
                            // before startAbsenceDate. For example, 09:00 to 11:00 with a
                            // 15-minute break from 10:00 to 10:15 leaves 105 minutes.
                            TimeSpan tsBreak = br.ExitHourDate - br.EntryHourDate;
                            if (tsBreak > br.TsDuration)
                                tsBreak = br.TsDuration;

                            tsTimePending -= tsBreak;

                        }
                        else if (endAbsenceDate > br.EntryHourDate && endAbsenceDate < br.ExitHourDate)
                        {


                            // For a break still under way at the absence end, only the part
                            // already elapsed comes off, capped at the break's duration.
                            TimeSpan tsBreak = endAbsenceDate - br.EntryHourDate;
                            if (tsBreak > br.TsDuration)
                                tsBreak = br.TsDuration;

                            tsTimePending -= tsBreak;
                        }
                    }
                }

                if (checkBreakForEarlyExit)
                {
                    foreach (BreakDto br in schedule.BreaksList)
                    {
                        // Every break that starts after the absence starts takes its full duration
                        // off. A break already under way takes off the part that is left, capped.
                        if (startAbsenceDate < br.EntryHourDate)
                        {
                            tsTimePending = tsTimePending.Subtract(br.TsDuration);
                        }
                        else if (startAbsenceDate < br.ExitHourDate)
                        {
                            TimeSpan tsBreak = br.ExitHourDate - startAbsenceDate;
                            if (tsBreak > br.TsDuration)
                            {
                                tsTimePending = tsTimePending.Subtract(br.TsDuration);
                            }
                            else
                            {
                                tsTimePending = tsTimePending.Subtract(tsBreak);
                            }

                        }
                    }
                }

                // Less than one whole minute, including a result pushed negative by break
                // deductions, books no absence. That value is still returned, but tsTotalAbsences
                // is left unchanged.
                if (tsTimePending.TotalMinutes >= 1)
                {
                    // The system-fault auto-approval parameter and the negated superior-approval
                    // parameter are passed as AddAbsence's approval flags.
                    AbsenceDto newAbsenceDto = AddAbsence(idEmployees,
                                                     idReason,
                                                     schedule.Date.Date,
                                                     startAbsenceDate,
                                                     endAbsenceDate,
                                                     tsTimePending,
                                                     "", _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults, true, "", !_logic.Parameters.ParametersDto.NeedApprovedBySuperior, "");

                    if (newAbsenceDto != null)
                    {
                        // Appending to the shared list lets later calls on the same list, for
                        // example the week pass for this date, see this absence as an overlap. The
                        // reason may be null if the id is not in the auxiliary table, and
                        // GetCurrentAbsence skips such entries.
                        listAbsencesOfDay.Add(new AbsenceWithReasonDto()
                        {
                            Absence = newAbsenceDto,
                            Reason = _logic.AuxiliarTables.Reasons.Where(x => x.IdReasons == idReason).FirstOrDefault()
                        });
                    }
                    // The caller's running total only grows when an absence was actually booked.
                    tsTotalAbsences = tsTotalAbsences.Add(tsTimePending);
                }
            }

            // Zero means an overlap blocked the absence. Otherwise this is the time after break
            // deductions, which is what was booked when it is at least one minute.
            return tsTimePending;
        }


    }
}
