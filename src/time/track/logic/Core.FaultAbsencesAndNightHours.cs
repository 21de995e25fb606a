/*
 * Records unworked scheduled time as fault absences, checks schedule and absence data, rounds
 * extra hours, and splits extra hours into day and night parts. addFaultToAbsences finds gaps in
 * the day: late arrival, overstayed or unreturned breaks, early exit, time before existing
 * absences. It passes each gap to CheckIfCanAddAbsence and subtracts the returned time from a
 * remaining budget until the budget is used up. The running total of added absence time is carried
 * by reference in tsTotalAbsences. For night hours, CalculateNightWorkPeriods builds two clamped
 * night windows and CalculateNightHours sums entry/exit overlaps with them.
 * GetExtraHoursDayAndNight feeds it synthetic entry/exit pairs and moves the night share out of
 * the extra hours.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        #region Methods
        /// <summary>
        /// Metodo que adiciona faltas se necessario
        /// </summary>
        /// <param name="idEmployee">id do funcionario</param>
        /// <param name="date">data em analise</param>
        /// <param name="full">dia falta</param>
        /// <param name="ts">tempo em falta</param>
        /// <param name="todayTimeMovementsList">movimentos de hoje</param>
        /// <param name="schedule">horario do funcionario</param>
        /// <param name="listAbsencesOfDay">lista de ausencias desse dia</param>
        /// <param name="tsTotalAbsences">tempo retornado de ausencias adicionado</param>
        public void addFaultToAbsences(Guid idEmployee, DateTime date, bool full, TimeSpan ts, List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // Remaining fault budget for the day. Each CheckIfCanAddAbsence call in the
            // partial-day paths returns the time it accounted for, and that amount is subtracted
            // here until the budget reaches zero.
            TimeSpan timeAbsenceToAdd = TimeSpan.Zero;
            // Both bounds default to the analysed date and are only reassigned by branches that
            // fall through to the tail at the end. With no schedule the budget stays zero, so the
            // tail returns without adding anything.
            DateTime startEntry = date;
            DateTime exitEntry = date;

            #region Dia falta completo
            if (schedule.EmployeeHasSchedule)
            {
                #region Dia com falta completa
                // A full fault day places one window over the whole scheduled day. Its length
                // comes from CalculateAbsenceTime with a zero offset and is passed as an explicit
                // amount. The return skips the re-anchoring tail.
                if (full)
                {
                    #region Se o dia tem atividade isenta e tem falta o horario a ser refletido é registado no sistema
                    // Exempt schedules use the day bounds StartOfDay/EndOfDay, while other
                    // schedules use the scheduled entry and exit hours.
                    if (schedule.Isento)
                    {
                        startEntry = schedule.StartOfDay;
                        exitEntry = schedule.EndOfDay;
                    }
                    else
                    {
                        startEntry = schedule.EntryHourDate;
                        exitEntry = schedule.ExitHourDate;
                    }
                    #endregion
                    timeAbsenceToAdd = CalculateAbsenceTime(schedule, date.Date, startEntry, exitEntry, TimeSpan.FromMinutes(0));

                    CheckIfCanAddAbsence(idEmployee, startEntry, exitEntry, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, timeAbsenceToAdd);
                    return;
                }
                #endregion

                // Partial fault: the budget starts from the missing time ts handed in by the
                // caller.
                timeAbsenceToAdd = ts;
                if (todayTimeMovementsList.Count == 0)
                {
                    #region Se o dia tem atividade isenta e tem falta o horario a ser refletido é registado no sistema
                    // An exempt day with no movements only sets the start. The tail then builds
                    // the exit as start plus budget.
                    if (schedule.Isento)
                    {
                        startEntry = schedule.StartOfDay;
                    }
                    #endregion
                    else
                    {
                        #region Dia sem registos
                        // With no movements but existing absences, the fault is placed first in
                        // the gap between the scheduled entry and each absence that starts after
                        // it.
                        if (listAbsencesOfDay.Count > 0)
                        {
                            #region Dia com ausencias
                            foreach (var absence in listAbsencesOfDay)
                            {
                                DateTime startHour = absence.Absence.StartDate;
                                if (startHour > schedule.EntryHourDate)
                                {

                                    // One minute is taken off here and another in the call below,
                                    // so the window ends two minutes before the absence. Example:
                                    // entry 09:00, absence at 10:00, budget 30 min gives startHour
                                    // 09:59, which is capped to 09:30, so the window is
                                    // 09:00–09:29.
                                    startHour = startHour.AddMinutes(-1);
                                    if (startHour - schedule.EntryHourDate > timeAbsenceToAdd)
                                    {
                                        startHour = schedule.EntryHourDate.Add(timeAbsenceToAdd);
                                    }

                                    timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, schedule.EntryHourDate, startHour.AddMinutes(-1), Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                    // Stops scanning absences as soon as the budget is spent.
                                    if (timeAbsenceToAdd.TotalMinutes <= 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (timeAbsenceToAdd.TotalMinutes > 0)
                            {
                                // Remaining budget is placed at the end of the scheduled day: the
                                // window ends at the scheduled exit and starts the remaining budget before it.
                                exitEntry = schedule.ExitHourDate;
                                startEntry = exitEntry.AddMinutes(-timeAbsenceToAdd.TotalMinutes);
                            }
                            else
                            {
                                // Budget fully consumed by the gaps before absences, so nothing is
                                // left to place at the end of the day.
                                return;
                            }
                            #endregion
                        }
                        else
                        {
                            // No movements and no absences: the whole ts is placed as the last
                            // part of the scheduled day. Example: exit 18:00, ts 1h30 gives
                            // 16:30–18:00, re-anchored on the analysed date by the tail.
                            exitEntry = schedule.ExitHourDate;
                            startEntry = exitEntry.AddMinutes(-ts.TotalMinutes);
                        }
                        #endregion
                    }
                }
                else
                {
                    #region Se o dia tem atividade isenta e tem falta o horario a ser refletido é registado no sistema
                    // An exempt day with movements also starts at StartOfDay and relies on the
                    // tail to add the budget.
                    if (schedule.Isento)
                    {
                        startEntry = schedule.StartOfDay;

                    }

                    #endregion
                    else
                    {
                        #region Dia com registos
                        // Walks the movements in order, and every gap found consumes budget. The
                        // loop and its inner break loops stop early once the budget reaches zero.
                        for (int i = 0; i < todayTimeMovementsList.Count; i++)
                        {
                            var timeMovement = todayTimeMovementsList[i];
                            // Movement times are normalised through GetCorrectMovementDate
                            // according to the IgnoreSecondsOfMovements parameter before any
                            // comparison.
                            DateTime movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, timeMovement);

                            if (SharedUtils.IsEntryMovement(timeMovement.MovimentType))
                            {
                                // The first entry after the scheduled entry is a late arrival. The
                                // gap from EntryHourDate to the entry is capped at the budget.
                                // Example: entry 09:00, first entry 09:20, budget 10 min gives the
                                // window 09:00–09:10.
                                if (i == 0)
                                {
                                    if (movementDate > schedule.EntryHourDate)
                                    {
                                        if (movementDate - schedule.EntryHourDate > timeAbsenceToAdd)
                                        {
                                            movementDate = schedule.EntryHourDate.Add(timeAbsenceToAdd);
                                        }

                                        timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, schedule.EntryHourDate, movementDate, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                        if (timeAbsenceToAdd.TotalMinutes <= 0)
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Later entries are compared with every break. Returning after
                                    // a break's ExitHourDate makes that lateness a fault, and an
                                    // earlier exit for break may also have overstayed the break
                                    // duration.
                                    foreach (var breakItem in schedule.BreaksList)
                                    {
                                        // movementDateTemp marks where the overstay check below
                                        // ends. It stays the entry time unless lateness after the
                                        // break was charged.
                                        DateTime movementDateTemp = movementDate;

                                        // movementDate is reassigned when capped, and the changed
                                        // value carries into the next break's iteration.
                                        if (movementDate > breakItem.ExitHourDate)
                                        {
                                            TimeSpan timeToAdd = movementDate - breakItem.ExitHourDate;
                                            if (timeToAdd > timeAbsenceToAdd)
                                            {
                                                movementDate = breakItem.ExitHourDate.Add(timeAbsenceToAdd);
                                            }

                                            timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, breakItem.ExitHourDate, movementDate, Oids.idReasonsFault, false, false,
                                                schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                            // Subtracting the lateness (timeToAdd) pulls the end
                                            // back. Without capping it lands exactly on the
                                            // break's ExitHourDate, so the overstay check does not
                                            // charge the same lateness twice.
                                            movementDateTemp = movementDate.Add(-timeToAdd);
                                            if (timeAbsenceToAdd.TotalMinutes <= 0)
                                            {
                                                break;
                                            }
                                        }

                                        if (i > 0)
                                        {
                                            // Only when the previous movement was an exit for
                                            // break is the time away compared with the scheduled
                                            // break length.
                                            if (todayTimeMovementsList[i - 1].MovimentType == Oids.idMovimentsTypeExitForBreak)
                                            {
                                                DateTime prevMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[i - 1]);

                                                TimeSpan timeInBreak = movementDateTemp - prevMovementDate;
                                                // The break Duration is a DateTime whose time of day
                                                // is used as a length.
                                                TimeSpan breakTime = new TimeSpan(breakItem.Duration.Hour, breakItem.Duration.Minute, breakItem.Duration.Second);

                                                if (timeInBreak > breakTime)
                                                {
                                                    // Example: break 1h, exit for break 12:00,
                                                    // movementDateTemp 13:20 gives 1h20 away and an
                                                    // excess of 20 min. The window becomes 13:00–13:20,
                                                    // if the budget allows.
                                                    TimeSpan timeToAddAbsence = timeInBreak - breakTime;

                                                    // O tempo de ausencia não pode ser maior que o tempo total de ausencias
                                                    if (timeToAddAbsence > timeAbsenceToAdd)
                                                    {
                                                        timeToAddAbsence = timeAbsenceToAdd;
                                                    }

                                                    // The window ends at movementDateTemp and starts the
                                                    // excess before it. The check below caps it again to
                                                    // the remaining budget.
                                                    var absenceData = movementDateTemp.AddMinutes(-timeToAddAbsence.TotalMinutes);

                                                    // O tempo de ausencias nao pode ser maior que o tempo em que o funcionario fica fora
                                                    if (movementDateTemp - absenceData > timeAbsenceToAdd)
                                                    {
                                                        absenceData = movementDateTemp.Add(-timeAbsenceToAdd);
                                                    }

                                                    timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, absenceData, movementDateTemp, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                                    if (timeAbsenceToAdd.TotalMinutes <= 0)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (SharedUtils.IsExitMovement(timeMovement.MovimentType))
                            {
                                // After the last exit, the still-scheduled time is charged: first
                                // the gaps up to each later break start, then the time up to the
                                // scheduled exit.
                                if (i == todayTimeMovementsList.Count - 1)
                                {
                                    foreach (var breakItem in schedule.BreaksList)
                                    {
                                        // No último movimento é necessário verificar existem intervalos entre os horários de entrada, caso existam deve ser registado os tempos em atividade / faltas
                                        if (movementDate < breakItem.EntryHourDate)
                                        {
                                            // The capped value is written into the break object
                                            // taken from schedule.BreaksList. The foreach can
                                            // assign it only because the element is a reference
                                            // type, so the shortened EntryHourDate stays on the
                                            // schedule for any later use.
                                            if (breakItem.EntryHourDate - movementDate > timeAbsenceToAdd)
                                            {
                                                breakItem.EntryHourDate = movementDate.Add(timeAbsenceToAdd);
                                            }

                                            timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, movementDate, breakItem.EntryHourDate, Oids.idReasonsFault, false, false,
                                                schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                            // Jumps past the break (its entry plus TsDuration), so
                                            // the next gap starts after that break.
                                            movementDate = breakItem.EntryHourDate.Add(breakItem.TsDuration);
                                            if (timeAbsenceToAdd.TotalMinutes <= 0)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // Early leave: the gap before the scheduled exit is anchored
                                    // at ExitHourDate and starts the capped budget earlier.
                                    // Example: exit 18:00, last movement 17:00, budget 20 min
                                    // gives 17:40–18:00.
                                    if (movementDate < schedule.ExitHourDate)
                                    {
                                        if (schedule.ExitHourDate - movementDate > timeAbsenceToAdd)
                                        {
                                            movementDate = schedule.ExitHourDate.Add(-timeAbsenceToAdd);
                                        }

                                        timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, movementDate, schedule.ExitHourDate, Oids.idReasonsFault, false, false,
                                            schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                        if (timeAbsenceToAdd.TotalMinutes <= 0)
                                        {
                                            // This break leaves the outer movement loop, not a
                                            // break loop.
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-last exit only charges the gap up to the start of any
                                    // later break. The following entry is handled when the loop
                                    // reaches it.
                                    foreach (var breakItem in schedule.BreaksList)
                                    {
                                        if (movementDate < breakItem.EntryHourDate)
                                        {
                                            if (breakItem.EntryHourDate - movementDate > timeAbsenceToAdd)
                                            {
                                                breakItem.EntryHourDate = movementDate.Add(timeAbsenceToAdd);
                                            }

                                            timeAbsenceToAdd -= CheckIfCanAddAbsence(idEmployee, movementDate, breakItem.EntryHourDate, Oids.idReasonsFault, false,
                                                false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                            if (timeAbsenceToAdd.TotalMinutes <= 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (timeAbsenceToAdd.TotalMinutes <= 0)
                            {
                                break;
                            }
                        }

                        // Budget left after all gaps is placed right after the last movement's raw
                        // Date plus one second, as an explicit amount. Both branches return, so
                        // the tail is only reached from the exempt and no-movement paths.
                        if (timeAbsenceToAdd.TotalMinutes > 0)
                        {
                            startEntry = todayTimeMovementsList[todayTimeMovementsList.Count - 1].Date.AddSeconds(1);
                            exitEntry = startEntry.Add(timeAbsenceToAdd);
                            CheckIfCanAddAbsence(idEmployee, startEntry, exitEntry, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, timeAbsenceToAdd);
                            return;
                        }

                        return;
                        #endregion
                    }
                }

            }
            #endregion

            // The tail rebuilds the window on the analysed date, keeping only the time of day of
            // startEntry and exitEntry.
            DateTime startAbsence = new DateTime(date.Year, date.Month, date.Day, startEntry.Hour, startEntry.Minute, startEntry.Second);
            DateTime exitAbsence = new DateTime(date.Year, date.Month, date.Day, exitEntry.Hour, exitEntry.Minute, exitEntry.Second);
            // Exempt days keep the full startEntry and measure the exit as start plus budget.
            if (schedule.Isento)
            {
                startAbsence = startEntry;
                exitAbsence = startAbsence.Add(timeAbsenceToAdd);
            }

            // A start earlier than StartOfDay belongs to a day that crosses midnight and is moved
            // to the next day. Example: StartOfDay 22:00, start 02:00 on the same date gives 02:00
            // the following day.
            if (startAbsence < schedule.StartOfDay)
            {
                startAbsence = startAbsence.AddDays(1);
            }

            // An exit before the start wraps past midnight, so it is moved to the next day.
            if (exitAbsence < startAbsence)
            {
                exitAbsence = exitAbsence.AddDays(1);
            }

            // Only the Hours and Minutes components are tested. A budget under one minute is
            // dropped, and the Days component is not looked at.
            if (timeAbsenceToAdd.Hours == 0 && timeAbsenceToAdd.Minutes == 0)
            {
                return;
            }

            CheckIfCanAddAbsence(idEmployee, startAbsence, exitAbsence, Oids.idReasonsFault, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, timeAbsenceToAdd);
        }

        /// <summary>
        /// Metodo que verifica se tem horario atribuido
        /// </summary>
        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable dtSchedule, out bool changedSchedule, out bool schoolSchedule)
        {
            // A new Schedules object is built on every call. The result and all out values come
            // straight from its HasEmployeeSchedule.
            Schedules schedules = new Schedules(_logic);
            return schedules.HasEmployeeSchedule(idEmployee, date, out dtSchedule, out changedSchedule, out schoolSchedule);
        }

        /// <summary>
        /// Metodo que verifica se o horario do funcionario é isento
        /// </summary>
        public bool IsEmployeeScheduleIsento(DataTable dtSchedule)
        {
            // A null or empty schedule table is reported as exempt (true), not as a regular
            // schedule.
            if (dtSchedule == null || dtSchedule.Rows.Count == 0)
            {
                return true;
            }

            // Only the first row's "isento" column is read. Convert.ToBoolean throws on a DBNull
            // value.
            DataRow dr = dtSchedule.Rows[0];
            return Convert.ToBoolean(dr["isento"]);
        }

        /// <summary>
        /// Metodo que verifica se tem ausencias
        /// </summary>
        public bool HasEmployeeAbsences(string idEmployee, DateTime start, DateTime stop, DateTime date, bool isento)
        {
            // The four branches reduce to one rule: the filter value is 2 when AbsenceInNotApprove
            // is on and 0 otherwise. AutomaticApproveSystemFaults does not change the result.
            int idAbsenceTypeDelibered = 0;
            if (_logic.Parameters.ParametersDto.AbsenceInNotApprove && _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                idAbsenceTypeDelibered = 2;
            }
            else if (_logic.Parameters.ParametersDto.AbsenceInNotApprove && !_logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                idAbsenceTypeDelibered = 2;
            }
            else if (!_logic.Parameters.ParametersDto.AbsenceInNotApprove && _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                idAbsenceTypeDelibered = 0;
            }
            else if (!_logic.Parameters.ParametersDto.AbsenceInNotApprove && !_logic.Parameters.ParametersDto.AutomaticApproveSystemFaults)
            {
                idAbsenceTypeDelibered = 0;
            }

            var dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDateWithOptions(idEmployee, start, stop, date, isento, idAbsenceTypeDelibered);

            // A null table and an empty table both mean no absences. Any row at all means true.
            if (dtAbsences != null)
            {
                if (dtAbsences.Rows.Count == 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Metodo que calcula as horas extra com as opções seleccionadas pelo utilizador
        /// </summary>
        public decimal GetExtraHours(TimeSpan extraHours)
        {
            // Drops the seconds component before rounding. Example: 1:17:45 becomes 1:17:00.
            extraHours = extraHours.Subtract(TimeSpan.FromSeconds(extraHours.Seconds));

            decimal resultExtraHours;
            if (_logic.Parameters.ParametersDto.RoundParamExtraHours)
            {
                // sequenceMaximum is the rounding step in minutes, and x is the number of whole
                // steps in an hour. A step of zero makes the division throw. A step that does not
                // divide 60 leaves the minutes past the last full step unrounded, for example
                // 51–59 with a step of 25.
                int sequenceMaximum = Convert.ToInt32(_logic.Parameters.ParametersDto.MinTimeForExtraHours);

                int x = 60 / sequenceMaximum;

                for (var i = 0; i < x; i++)
                {
                    // The first slot covers minutes strictly between 0 and the step. Example, step
                    // 15: rounding up turns 8 min into 15, while 5 min, or any value when rounding
                    // up is off, becomes 0.
                    if (i == 0)
                    {
                        if (extraHours.Minutes > 0 && extraHours.Minutes < sequenceMaximum)
                        {
                            if (_logic.Parameters.ParametersDto.RoundExtraHoursUp)
                            {
                                double halfSequence = _logic.Parameters.ParametersDto.MinTimeForExtraHours / 2;

                                if (extraHours.Minutes >= halfSequence)
                                {
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes(sequenceMaximum - extraHours.Minutes));
                                }
                                else
                                {
                                    extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                                }
                            }
                            else
                            {
                                extraHours = extraHours.Subtract(TimeSpan.FromMinutes(extraHours.Minutes));
                            }
                        }

                    }
                    else
                    {
                        // Strict bounds leave exact multiples of the step untouched. A value just
                        // rounded up lands on a multiple, so later slots do not adjust it again.
                        if (extraHours.Minutes > sequenceMaximum * i && extraHours.Minutes < sequenceMaximum * (i + 1))
                        {

                            if (_logic.Parameters.ParametersDto.RoundExtraHoursUp)
                            {
                                double halfSequence = _logic.Parameters.ParametersDto.MinTimeForExtraHours / 2;

                                // valueAux is the offset inside slot i. Example, step 15 rounding
                                // up: 1:41 gives an offset of 11, which moves to 1:45, while 1:33
                                // gives an offset of 3, which drops to 1:30. 0:53 in the last slot
                                // rounds up to 1:00.
                                int valueAux = extraHours.Minutes - (sequenceMaximum * i);

                                if (valueAux >= halfSequence)
                                {
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes(sequenceMaximum - valueAux));
                                }
                                else
                                {
                                    int fixedValue = extraHours.Minutes;
                                    extraHours = extraHours.Add(TimeSpan.FromMinutes((sequenceMaximum * i) - fixedValue));
                                }

                            }
                            else
                            {
                                // Rounding up disabled: the minutes are truncated down to the
                                // slot's lower multiple.
                                int fixedValue = extraHours.Minutes;

                                extraHours = extraHours.Add(TimeSpan.FromMinutes((sequenceMaximum * i) - fixedValue));
                            }

                        }
                    }
                }

                // Converts to decimal hours with two places. Example: 1:45 gives 1.75 and 1:20
                // gives 1.33.
                resultExtraHours = Math.Round((decimal)extraHours.TotalHours, 2);
            }
            else
            {
                resultExtraHours = Math.Round((decimal)extraHours.TotalHours, 2);
            }

            resultExtraHours = Math.Round(resultExtraHours, 2);
            return resultExtraHours;
        }

        /// <summary>
        /// Returns four bounds: [0]–[1] is the night window ending on date (from the previous day's
        /// ExtraHourNightShift to date's ExtraHourNightShiftEnd), and [2]–[3] is the window
        /// starting on date and ending the next day. Every bound is clamped to
        /// schedule.StartOfDay..EndOfDay. Example, night 22:00–07:00 with a day from 06:00 to 06:00
        /// next day: [0]=06:00, [1]=07:00, [2]=22:00, [3]=06:00 next day.
        /// </summary>
        public DateTime[] CalculateNightWorkPeriods(DateTime date, EmployeeParameterSettings employeeParameters, ScheduleDto schedule)
        {
            // Local clamp: times outside the schedule's day bounds are pulled to the nearest
            // bound, so a window entirely outside collapses to a single point.
            DateTime AdjustToDayBounds(DateTime time, DateTime startOfDay, DateTime endOfDay)
            {
                if (time < startOfDay) return startOfDay;
                if (time > endOfDay) return endOfDay;
                return time;
            }

            DateTime extraHourNightShift, extraHourNightShiftEnd, firstExtraHourNightShift, firstExtraHourNightShiftEnd, tempDate;

            // Initial period of night shift
            tempDate = new DateTime(date.Year, date.Month, date.Day);
            tempDate = tempDate.Add(employeeParameters.ExtraHourNightShift.TimeOfDay);
            extraHourNightShift = tempDate.AddDays(-1);
            extraHourNightShift = AdjustToDayBounds(extraHourNightShift, schedule.StartOfDay, schedule.EndOfDay);

            tempDate = new DateTime(date.Year, date.Month, date.Day);
            tempDate = tempDate.Add(employeeParameters.ExtraHourNightShiftEnd.TimeOfDay);
            extraHourNightShiftEnd = tempDate;
            extraHourNightShiftEnd = AdjustToDayBounds(extraHourNightShiftEnd, schedule.StartOfDay, schedule.EndOfDay);

            // Second period of night shift
            tempDate = new DateTime(date.Year, date.Month, date.Day);
            tempDate = tempDate.Add(employeeParameters.ExtraHourNightShift.TimeOfDay);
            firstExtraHourNightShift = tempDate;
            // When the night start falls before the (already clamped) first window's end, as in a
            // 01:00–05:00 night, the second window's start is pushed to the next day so it does
            // not repeat the first.
            if (firstExtraHourNightShift < extraHourNightShiftEnd) firstExtraHourNightShift = firstExtraHourNightShift.AddDays(1);
            firstExtraHourNightShift = AdjustToDayBounds(firstExtraHourNightShift, schedule.StartOfDay, schedule.EndOfDay);

            tempDate = new DateTime(date.Year, date.Month, date.Day);
            tempDate = tempDate.Add(employeeParameters.ExtraHourNightShiftEnd.TimeOfDay);
            firstExtraHourNightShiftEnd = tempDate.AddDays(1);
            firstExtraHourNightShiftEnd = AdjustToDayBounds(firstExtraHourNightShiftEnd, schedule.StartOfDay, schedule.EndOfDay);

            return new DateTime[] { extraHourNightShift, extraHourNightShiftEnd, firstExtraHourNightShift, firstExtraHourNightShiftEnd };
        }

        /// <summary>
        /// Both windows are inclusive at both ends. The array is expected in the four-element
        /// layout produced by CalculateNightWorkPeriods.
        /// </summary>
        public bool IsWithinNightPeriods(DateTime dateTimeToCheck, DateTime[] nightPeriods)
        {
            if (dateTimeToCheck >= nightPeriods[0] && dateTimeToCheck <= nightPeriods[1]) return true;
            if (dateTimeToCheck >= nightPeriods[2] && dateTimeToCheck <= nightPeriods[3]) return true;

            return false;
        }

        /// <summary>
        /// Pairs each entry with the movement right after it when that one is not an entry, and
        /// sums the overlap of each pair with both night windows. Raw Date values are used, not the
        /// seconds-normalised ones. Unpaired entries add nothing.
        /// </summary>
        public TimeSpan CalculateNightHours(List<MovementDto> todayTimeMovementsList, DateTime[] nightPeriods)
        {
            TimeSpan workedNightHours = TimeSpan.Zero;

            for (int i = 0; i < todayTimeMovementsList.Count; i++)
            {
                var forMovement = todayTimeMovementsList[i];
                DateTime forMovementDate = forMovement.Date;

                if (SharedUtils.IsEntryMovement(forMovement.MovimentType) && i + 1 < todayTimeMovementsList.Count)
                {
                    var nextMovement = todayTimeMovementsList[i + 1];
                    DateTime nextMovementDate = nextMovement.Date;

                    if (!SharedUtils.IsEntryMovement(nextMovement.MovimentType))
                    {
                        DateTime calculatedTime, revisedTime;

                        // The interval overlaps the window when it starts by the window end and
                        // ends at or after the window start. Both ends are then clipped to the
                        // window. Example: 05:00–09:00 against 06:00–07:00 adds 1h.
                        if (forMovementDate <= nightPeriods[1] && nextMovementDate >= nightPeriods[0])
                        {
                            calculatedTime = forMovementDate < nightPeriods[0] ? nightPeriods[0] : forMovementDate;
                            revisedTime = nextMovementDate > nightPeriods[1] ? nightPeriods[1] : nextMovementDate;

                            if (revisedTime > calculatedTime)
                            {
                                workedNightHours += revisedTime - calculatedTime;
                            }
                        }

                        if (forMovementDate <= nightPeriods[3] && nextMovementDate >= nightPeriods[2])
                        {
                            calculatedTime = forMovementDate < nightPeriods[2] ? nightPeriods[2] : forMovementDate;
                            revisedTime = nextMovementDate > nightPeriods[3] ? nightPeriods[3] : nextMovementDate;

                            if (revisedTime > calculatedTime)
                            {
                                workedNightHours += revisedTime - calculatedTime;
                            }
                        }
                    }
                }
            }

            return workedNightHours;
        }

        /// <summary>
        /// Moves the part of extraHours that falls in the night windows into the night figure and
        /// returns (day extra, night extra). Each night piece is rounded to two decimals and can
        /// never push the day part below zero. An empty or null movement list returns the input
        /// with zero night.
        /// </summary>
        public (decimal updatedExtraHours, decimal extraHoursNight) GetExtraHoursDayAndNight(decimal extraHours, List<MovementDto> todayTimeMovementsList, ScheduleDto schedule, EmployeeParameterSettings employeeParameters)
        {
            if (todayTimeMovementsList == null || todayTimeMovementsList.Count == 0)
            {
                return (extraHours, 0);
            }

            decimal extraHoursNight = 0;

            // Initial period of night shift
            DateTime[] nightPeriods = CalculateNightWorkPeriods(schedule.Date, employeeParameters, schedule);

            // With a schedule, only time outside it is examined: before the scheduled entry, after
            // the scheduled exit, and unused break time. Without one, every worked interval is
            // tested.
            if (schedule.EmployeeHasSchedule)
            {
                for (int i = 0; i < todayTimeMovementsList.Count; i++)
                {
                    var timeMovement = todayTimeMovementsList[i];
                    DateTime movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, timeMovement);

                    // Verificar se a data do movimento é uma entrada
                    if (SharedUtils.IsEntryMovement(timeMovement.MovimentType))
                    {

                        // Verificar se é a última entrada, caso não seja não analisa o período extra horário...
                        if (i + 1 < todayTimeMovementsList.Count && (movementDate < schedule.StartEntryHourDate || movementDate < schedule.EntryHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod))
                        {

                            var nextMovement = todayTimeMovementsList[i + 1];
                            DateTime nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextMovement);

                            List<MovementDto> listMovements = new();

                            // When work runs past the scheduled entry, only the stretch up to
                            // EntryHourDate is counted as extra.
                            if (nextMovementDate > schedule.EntryHourDate)
                            {
                                listMovements.Add(new MovementDto()
                                {
                                    Date = movementDate,
                                    MovimentType = Oids.idMovimentsTypeEntryWork
                                });

                                listMovements.Add(new MovementDto()
                                {
                                    Date = schedule.EntryHourDate,
                                    MovimentType = Oids.idMovimentsTypeExitWork
                                });
                            }
                            else if (SharedUtils.IsExitMovement(nextMovement.MovimentType))
                            {
                                listMovements.Add(new MovementDto()
                                {
                                    Date = movementDate,
                                    MovimentType = Oids.idMovimentsTypeEntryWork
                                });

                                listMovements.Add(new MovementDto()
                                {
                                    Date = nextMovementDate,
                                    MovimentType = Oids.idMovimentsTypeExitWork
                                });

                                i++;
                            }

                            if (listMovements != null && listMovements.Count > 0)
                            {
                                TimeSpan timeTotalSum = CalculateNightHours(listMovements, nightPeriods);

                                decimal nightHourNum = Math.Round((decimal)timeTotalSum.TotalHours, 2);

                                // Once a night piece covers the remaining extra hours, everything
                                // left becomes night. Example: remaining 1.5 with night piece 2.0
                                // returns (0, 1.5 plus any night already moved).
                                if (nightHourNum >= extraHours)
                                {
                                    return (0, extraHours + extraHoursNight);
                                }

                                if (nightHourNum > 0)
                                {
                                    extraHoursNight += nightHourNum;
                                    extraHours -= nightHourNum;
                                }
                            }
                        }
                    }

                    // Senao é a última saida
                    else if (i > 0)
                    {
                        // Verificar se existe intervalo, caso exista e não tenha sido saída, analisa o período extra horário... 
                        // ou se está definido que as horas extras são após a saída (pode dar algum erro dependendo do calculo)
                        if (movementDate > schedule.StopExitHourDate || movementDate > schedule.ExitHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod)
                        {
                            var prevMovement = todayTimeMovementsList[i - 1];
                            DateTime prevMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, prevMovement);

                            List<MovementDto> listMovements = new();

                            // A previous movement before the scheduled exit means only the stretch
                            // from ExitHourDate to this exit is extra. Otherwise the pair counts
                            // only when the previous movement is an entry. A previous exit yields
                            // no pair.
                            if (prevMovementDate < schedule.ExitHourDate)
                            {
                                listMovements.Add(new MovementDto()
                                {
                                    Date = schedule.ExitHourDate,
                                    MovimentType = Oids.idMovimentsTypeEntryWork
                                });

                                listMovements.Add(new MovementDto()
                                {
                                    Date = movementDate,
                                    MovimentType = Oids.idMovimentsTypeExitWork
                                });
                            }
                            // se o anterior movimento for uma entrada então queremos horas extras senão é porque foi o movimento de saída da empresa
                            else if (SharedUtils.IsEntryMovement(prevMovement.MovimentType))
                            {
                                listMovements.Add(new MovementDto()
                                {
                                    Date = prevMovementDate,
                                    MovimentType = Oids.idMovimentsTypeEntryWork
                                });

                                listMovements.Add(new MovementDto()
                                {
                                    Date = movementDate,
                                    MovimentType = Oids.idMovimentsTypeExitWork
                                });
                            }

                            if (listMovements != null && listMovements.Count > 0)
                            {
                                TimeSpan timeTotalSum = CalculateNightHours(listMovements, nightPeriods);

                                decimal nightHourNum = Math.Round((decimal)timeTotalSum.TotalHours, 2);

                                if (nightHourNum >= extraHours)
                                {
                                    return (0, extraHours + extraHoursNight);
                                }

                                if (nightHourNum > 0)
                                {
                                    extraHoursNight += nightHourNum;
                                    extraHours -= nightHourNum;
                                }
                            }
                        }
                        // Senão verifica se existe uma saida para fora de empresa dentro do intervalo definido
                        else
                        {
                            if (i + 1 < todayTimeMovementsList.Count)
                            {
                                // Se acontecer isso é necessário identificar se foi uma saida para o intervalo definido
                                var breakFound = GetCorrectBreak(schedule, movementDate);

                                if (breakFound != null)
                                {
                                    // Tem de ser enviado uma entrada MovimentType
                                    // A saida da empresa tem de ser feita no horário extra definido
                                    var nextMovement = todayTimeMovementsList[i + 1];
                                    DateTime nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextMovement);

                                    if (SharedUtils.IsEntryMovement(nextMovement.MovimentType))
                                    {
                                        // Returning before the break length ends leaves unused
                                        // break time. It is modelled as an interval starting at
                                        // the return and lasting the remainder. Example: break 60
                                        // min, out 12:00, back 12:40 gives 12:40–13:00 tested
                                        // against the night windows.
                                        TimeSpan dif = nextMovementDate - movementDate;
                                        if (dif < breakFound.TsDuration)
                                        {
                                            var listMovements = new List<MovementDto>()
                                            {
                                                 new MovementDto()
                                                {
                                                    Date = nextMovementDate,
                                                    MovimentType = Oids.idMovimentsTypeEntryWork
                                                },
                                                new MovementDto()
                                                {
                                                    Date = nextMovementDate.AddMinutes((breakFound.TsDuration - dif).TotalMinutes),
                                                    MovimentType = Oids.idMovimentsTypeExitWork
                                                }
                                            };

                                            TimeSpan timeTotalSum = CalculateNightHours(listMovements, nightPeriods);

                                            decimal nightHourNum = Math.Round((decimal)timeTotalSum.TotalHours, 2);

                                            if (nightHourNum >= extraHours)
                                            {
                                                return (0, extraHours + extraHoursNight);
                                            }

                                            if (nightHourNum > 0)
                                            {
                                                extraHoursNight += nightHourNum;
                                                extraHours -= nightHourNum;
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
                // Without a schedule, all worked entry/exit pairs are measured. The night share is
                // capped at extraHours. Example: extra 3 with night 4.25 gives (0, 3), while extra
                // 3 with night 1.25 gives (1.75, 1.25).
                extraHoursNight = Math.Round((decimal)CalculateNightHours(todayTimeMovementsList, nightPeriods).TotalHours, 2);
                if (extraHoursNight >= extraHours)
                {
                    extraHoursNight = extraHours;
                    extraHours = 0;
                }
                else
                {
                    extraHours -= extraHoursNight;
                }
            }

            return (extraHours, extraHoursNight);
        }
        #endregion
    }
}
