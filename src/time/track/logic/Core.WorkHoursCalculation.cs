/*
 * Turns a day's clock movements and its schedule into worked time, break time, absence totals and
 * the ten M1 to M10 slots of a work summary, and can write automatic closing movements to the
 * database. Raw movement times first pass through CheckMovementParameters, which clamps or snaps
 * them to schedule times according to parameter flags. CalculateWorkHours or CalculateWorkHoursDto
 * then pair entries with exits, and GetCorrectBreak picks the break used to add time for long
 * exit-to-entry gaps. The AutomaticCloseDays pair reuses those work-hour calculations to decide
 * whether, and at what time, to insert an exit for an employee whose last movement is an entry.
 * Instance methods read parameters and database access through _logic, while the two static
 * methods do not touch it.
 */
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using time.track.logic.Dtos;
using System.Reflection;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Spreads the day's real movements over ten slots M1..M10 by nearest expected time, so a
        /// missing punch leaves a gap in its own slot instead of shifting later punches left.
        /// Example: expected 09:00, 13:00, 14:00, 18:00 and real 08:55, 13:05, 18:10 give M1=08:55,
        /// M2=13:05, M3 empty, M4=18:10.
        /// </summary>
        public static void FillWorkResumeDtoWithMovements(ScheduleDto schedule, List<MovementDto> realMovementsList, WorkResumeDto workResume)
        {
            var expectedMovements = GetExpectedMovements(schedule);

            // Converte os movimentos reais para uma lista ordenada de DateTime
            var actualMovements = realMovementsList
                .Select(m => m.Date)
                .OrderBy(d => d)
                .ToList();

            // Array para armazenar os melhores movimentos, inicializado com null
            DateTime?[] bestMovements = new DateTime?[10];
            // isMatched marks slots, not movements: each slot takes at most one real movement, and
            // once taken it is skipped by both the nearest search and the fallback.
            bool[] isMatched = new bool[10]; // Controla movimentos reais já atribuídos

            // Preenche os slots correspondendo os movimentos reais aos esperados
            foreach (var actualMovement in actualMovements)
            {
                int bestSlotIndex = -1;
                TimeSpan smallestDifference = TimeSpan.MaxValue;

                // Only the first ten expected times can be nearest-match targets; slots beyond the
                // expected count are reachable only through the fallback below.
                for (int i = 0; i < expectedMovements.Count && i < 10; i++)
                {
                    if (!isMatched[i])
                    {
                        var difference = (expectedMovements[i] - actualMovement).Duration();

                        // Atualiza se for o menor encontrado
                        if (difference < smallestDifference)
                        {
                            smallestDifference = difference;
                            bestSlotIndex = i;
                        }
                    }
                }

                // Se não encontrou nenhum espaço válido, força a alocação ao próximo slot disponível
                if (bestSlotIndex == -1)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        if (!isMatched[i])
                        {
                            bestSlotIndex = i;
                            break;
                        }
                    }
                }

                if (bestSlotIndex != -1 && bestSlotIndex < 10)
                {
                    bestMovements[bestSlotIndex] = actualMovement;
                    isMatched[bestSlotIndex] = true;
                }
            }

            // Compacta os movimentos, mantendo a ordem cronológica
            var finalMovements = bestMovements.Where(x => x.HasValue).OrderBy(x => x.Value).ToList();
            int index = 0;

            // index walks finalMovements in step with the filled slots; both hold the same count
            // of values, so index stays within the list.
            for (int i = 0; i < 10; i++)
            {
                if (bestMovements[i].HasValue)
                {
                    bestMovements[i] = finalMovements[index++];
                }
            }

            // Preenche os campos M1 a M10 no DTO, usando DateTime mínimo se não houver movimento
            for (int i = 0; i < 10; i++)
            {
                // Properties are found by name through reflection; if WorkResumeDto lacks a
                // matching Mn property that slot is skipped. Empty slots receive
                // SharedUtils.GetMinimunDate() rather than null.
                PropertyInfo property = typeof(WorkResumeDto).GetProperty($"M{i + 1}");

                DateTime value = bestMovements[i] ?? SharedUtils.GetMinimunDate();
                if (property != null)
                {
                    property.SetValue(workResume, value);
                }
            }
        }

        /// <summary>
        /// Builds the expected punch times: schedule entry, each break's entry and exit, and
        /// schedule exit. Breaks with ProccessTimeAndMovs set add no expected punches, so they get
        /// no M slots. Example: 09:00 to 18:00 with one 13:00 to 14:00 break gives 09:00, 13:00,
        /// 14:00, 18:00. The schedule must be non-null.
        /// </summary>
        public static List<DateTime> GetExpectedMovements(ScheduleDto schedule)
        {
            var expectedMovements = new List<DateTime>();

            expectedMovements.Add(schedule.EntryHourDate);

            // Adiciona intervalos do horário à lista
            if (schedule.BreaksList != null && schedule.BreaksList.Count > 0)
            {
                foreach (var interval in schedule.BreaksList)
                {
                    // Verificar se o break e considerado como horas ou se e intervalo
                    if (!interval.ProccessTimeAndMovs)
                    {
                        expectedMovements.Add(interval.EntryHourDate);
                        expectedMovements.Add(interval.ExitHourDate);
                    }
                }
            }
            expectedMovements.Add(schedule.ExitHourDate);

            // Ordena os movimentos
            expectedMovements.Sort();

            return expectedMovements;
        }

        /// <summary>
        /// The out table always holds what the database query returned for start..stop and date,
        /// even when the result is false. Returns true as soon as any row's idReason fails
        /// IsSystemFault(true); a null or empty result gives false.
        /// </summary>
        public bool IsEmployeeOnAbsenceForDate(string idEmployee, DateTime date, out DataTable employeeAbsences, DateTime start,
            DateTime stop, bool isento)
        {
            employeeAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, start, stop, date, isento, false, true);
            if ((employeeAbsences != null) && (employeeAbsences.Rows.Count > 0))
            {
                for (int i = 0; i < employeeAbsences.Rows.Count; i++)
                {
                    if (!employeeAbsences.Rows[i]["idReason"].ToString().IsSystemFault(true))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// numberOfDays is read from the first returned row only; it stays 0 when the query gives
        /// null or no rows.
        /// </summary>
        public bool IsEmployeeOnVacations(string idEmployee, DateTime date, out int numberOfDays)
        {
            numberOfDays = 0;
            if (_logic.DbMethods.GetEmployeeVacationFromDate(idEmployee, date) is DataTable employeeVacations && employeeVacations.Rows.Count > 0)
            {
                numberOfDays = Convert.ToInt32(employeeVacations.Rows[0]["numberDays"]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the previous day's schedule to see whether its day-change hour reaches into the
        /// selected day. The hourToChangeDay clock time is moved onto the selected date, and the
        /// flag is set only when that hour is 1 or later and startPreviousDay is false or empty.
        /// Example: 06:30 with startPreviousDay false gives 06:30 on the selected date and true;
        /// 00:45 gives false because its hour is 0. With no schedule, the outputs stay false and
        /// default(DateTime).
        /// </summary>
        public void VerifyDayBeforeSchedule(string idEmployee, DateTime selectedDate, out bool dayBeforeSchedulePassToThisDay,
            out DateTime startExitHourBeforeSchedule)
        {
            dayBeforeSchedulePassToThisDay = false;
            startExitHourBeforeSchedule = new DateTime();

            if (HasEmployeeSchedule(idEmployee, selectedDate.AddDays(-1),
                out DataTable dayBeforeSelectedDate, out _, out _))
            {
                startExitHourBeforeSchedule = Convert.ToDateTime(dayBeforeSelectedDate.Rows[0]["hourToChangeDay"]);
                bool differentDays = false;

                // An empty startPreviousDay value counts as false instead of being passed to
                // Convert.ToBoolean.
                if (dayBeforeSelectedDate.Rows[0]["startPreviousDay"].ToString() != string.Empty)
                {
                    differentDays = Convert.ToBoolean(dayBeforeSelectedDate.Rows[0]["startPreviousDay"]);
                }

                startExitHourBeforeSchedule = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, startExitHourBeforeSchedule.Hour,
                    startExitHourBeforeSchedule.Minute, startExitHourBeforeSchedule.Second);

                if (startExitHourBeforeSchedule.Hour > 0 && !differentDays)
                {
                    dayBeforeSchedulePassToThisDay = true;
                }
            }
        }

        /// <summary>
        /// Mirrors VerifyDayBeforeSchedule for the following day, but here the flag needs
        /// startPreviousDay to be true. The returned time is again the hourToChangeDay clock time
        /// placed on the selected date.
        /// </summary>
        public void VerifyDayAfterSchedule(string idEmployee, DateTime selectedDate, out bool dayAfterSchedulePassToThisDay,
            out DateTime startEntryHour)
        {
            dayAfterSchedulePassToThisDay = false;
            startEntryHour = new DateTime();

            if (HasEmployeeSchedule(idEmployee, selectedDate.AddDays(1),
                out DataTable dayBeforeSelectedDate, out _, out _))
            {
                startEntryHour = Convert.ToDateTime(dayBeforeSelectedDate.Rows[0]["hourToChangeDay"]);
                bool differentDays = false;

                if (dayBeforeSelectedDate.Rows[0]["startPreviousDay"].ToString() != string.Empty)
                {
                    differentDays = Convert.ToBoolean(dayBeforeSelectedDate.Rows[0]["startPreviousDay"]);
                }

                startEntryHour = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, startEntryHour.Hour,
                    startEntryHour.Minute, startEntryHour.Second);

                if (startEntryHour.Hour > 0 & differentDays)
                {
                    dayAfterSchedulePassToThisDay = true;
                }
            }
        }

        /// <summary>
        /// Sums entry-to-exit intervals from the rows in table order, after each time is adjusted
        /// by CheckMovementParameters. A second entry before an exit restarts the interval, an exit
        /// with no open entry is skipped, and a trailing entry adds nothing. Example: 09:00 in,
        /// 13:00 out, 14:00 in, 18:00 out gives 8 h before the extras below. Rows must already be
        /// in time order.
        /// </summary>
        public TimeSpan CalculateWorkHours(DataTable moviments, ScheduleDto schedule, bool driveHour)
        {
            var totalWorkHours = TimeSpan.Zero;
            DateTime startHour = new DateTime();
            var isExitTime = true;

            foreach (DataRow movement in moviments.Rows)
            {
                // The ignoreMove column is optional; tables without it count every row.
                bool ignoreMove = moviments.Columns.Contains("ignoreMove") ? movement["ignoreMove"].GetBool() : false;
                if (ignoreMove == false)
                {
                    var movimentType = movement["movimentType"].ToString();
                    DateTime movimentDate = movement["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                    movimentDate = CheckMovementParameters(movimentDate, schedule);

                    // tipo - entrada/saída
                    if (SharedUtils.IsEntryMovement(movimentType))
                    {
                        isExitTime = false;
                        startHour = movimentDate;
                    }
                    else if (SharedUtils.IsExitMovement(movimentType) && !isExitTime)
                    {
                        isExitTime = true;
                        totalWorkHours += movimentDate - startHour;
                    }
                }
            }
            // Extra pass over adjacent exit-then-entry rows, starting at row 1, so the first two
            // rows are never checked as a pair. It reads raw dates and skips neither ignoreMove
            // rows nor CheckMovementParameters. Example: break TsDuration 60 min, exit 13:00,
            // entry 14:20: the gap is 80 min and the excess 20 min. With StartEntryHourDate at
            // 12:30 (750 minutes into the day), 20 < 750, so 20 minutes are added.
            if (schedule != null &&  _logic.Parameters.ParametersDto.MovementsInBreakToleranceCountToWork && moviments.Rows.Count > 2)
            {
                // Verificar se não esquece de desmarcar movimento
                for (int i = 1; i < moviments.Rows.Count - 1; i++)
                {
                    var movimentTypeActual = moviments.Rows[i]["movimentType"].ToString();
                    var movimentTypeNext = moviments.Rows[i + 1]["movimentType"].ToString();

                    if (SharedUtils.IsExitMovement(movimentTypeActual) && SharedUtils.IsEntryMovement(movimentTypeNext))
                    {
                        DateTime datePrevMovement = moviments.Rows[i]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);
                        DateTime dateNexMovement = moviments.Rows[i + 1]["date"].GetDateTime(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements);

                        var currentBreak = GetCorrectBreak(schedule, datePrevMovement);
                        if (currentBreak != null)
                        {
                            var movimentsDifference = dateNexMovement - datePrevMovement;
                            if (movimentsDifference > currentBreak.TsDuration)
                            {
                                var timeToCounts = movimentsDifference - currentBreak.TsDuration;

                                if (timeToCounts.TotalMinutes < currentBreak.StartEntryHourDate.TimeOfDay.TotalMinutes)
                                {
                                    totalWorkHours = totalWorkHours.Add(timeToCounts);
                                }
                            }
                        }
                    }
                }
            }

            // The flat drive hour is added before rounding, so RoundEffectiveHours also applies to
            // it.
            if (driveHour)
            {
                totalWorkHours = totalWorkHours.Add(TimeSpan.FromHours(1));
            }

            // Rounding happens once, on the final total, not per interval.
            return Utils.RoundEffectiveHours(_logic, totalWorkHours);
        }

        /// <summary>
        /// Same algorithm as CalculateWorkHours on a MovementDto list, with times taken from
        /// SharedUtils.GetCorrectMovementDate, plus optional Saturday doubling at the end. Changes
        /// to pairing or tolerance rules need to be made in both methods.
        /// </summary>
        public TimeSpan CalculateWorkHoursDto(List<MovementDto> movementsList, ScheduleDto schedule, bool driveHour)
        {
            var totalWorkHours = TimeSpan.Zero;
            DateTime startHour = new DateTime();
            var isExitTime = true;

            foreach (var movement in movementsList)
            {
                if (movement.IgnoreMove == false)
                {
                    DateTime movimentDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);
                    movimentDate = CheckMovementParameters(movimentDate, schedule);

                    // tipo - entrada/saída
                    if (SharedUtils.IsEntryMovement(movement.MovimentType))
                    {
                        isExitTime = false;
                        startHour = movimentDate;
                    }
                    else if (SharedUtils.IsExitMovement(movement.MovimentType) && !isExitTime)
                    {
                        isExitTime = true;
                        totalWorkHours += movimentDate - startHour;
                    }
                }
            }

            // As in CalculateWorkHours, the gap pass starts at index 1 and does not skip
            // IgnoreMove entries.
            if (schedule != null && _logic.Parameters.ParametersDto.MovementsInBreakToleranceCountToWork && movementsList.Count > 2)
            {
                // Verificar se não esquece de desmarcar movimento
                for (int i = 1; i < movementsList.Count - 1; i++)
                {
                    var moveActual = movementsList[i];
                    var moveNext = movementsList[i + 1];

                    var movimentTypeActual = moveActual.MovimentType;
                    var movimentTypeNext = moveNext.MovimentType;

                    if (SharedUtils.IsExitMovement(movimentTypeActual) && SharedUtils.IsEntryMovement(movimentTypeNext))
                    {
                        DateTime datePrevMovement = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, moveActual);
                        DateTime dateNexMovement = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, moveNext);

                        var currentBreak = GetCorrectBreak(schedule, datePrevMovement);
                        if (currentBreak != null)
                        {
                            var movimentsDifference = dateNexMovement - datePrevMovement;
                            if (movimentsDifference > currentBreak.TsDuration)
                            {
                                var timeToCounts = movimentsDifference - currentBreak.TsDuration;

                                if (timeToCounts.TotalMinutes < currentBreak.StartEntryHourDate.TimeOfDay.TotalMinutes)
                                {
                                    totalWorkHours = totalWorkHours.Add(timeToCounts);
                                }
                            }
                        }
                    }
                }
            }

            if (driveHour)
            {
                totalWorkHours = totalWorkHours.Add(TimeSpan.FromHours(1));
            }
            // Doubling comes after the drive hour, so that hour is doubled too. Example: 4 h
            // worked plus 1 h drive on a Saturday gives 10 h before rounding. A null schedule
            // disables doubling.
            if (_logic.Parameters.ParametersDto.HoursOnSaturdayCountDouble)
            {
                if (schedule != null && schedule.Date.DayOfWeek == DayOfWeek.Saturday)
                {
                    // Multiplica as horas trabalhadas por 2
                    totalWorkHours = TimeSpan.FromTicks(totalWorkHours.Ticks * 2);
                }
            }

            return Utils.RoundEffectiveHours(_logic, totalWorkHours);
        }

        /// <summary>
        /// Adjusts one movement time to the schedule. The time is unchanged when there is no
        /// schedule, the employee has no schedule, or the schedule is Isento. The three parameter
        /// blocks run in order, and each sees the previous block's result.
        /// </summary>
        private DateTime CheckMovementParameters(DateTime movDate, ScheduleDto schedule)
        {
            if (schedule == null)
                return movDate;

            if (schedule.EmployeeHasSchedule && schedule.Isento == false)
            {
                // Clamps into [StartEntryHourDate, StopExitHourDate]; e.g. with a 07:00
                // StartEntryHourDate, a 06:40 punch becomes 07:00.
                if (_logic.Parameters.ParametersDto.WorkHoursOnlyInScheduleTime)
                {
                    if (movDate < schedule.StartEntryHourDate)
                    {
                        movDate = schedule.StartEntryHourDate;
                    }
                    if (movDate > schedule.StopExitHourDate)
                    {
                        movDate = schedule.StopExitHourDate;
                    }
                }
                // A punch between EntryHourDate and StopEntryHourDate snaps back to EntryHourDate,
                // and one between StartExitHourDate and ExitHourDate snaps forward to
                // ExitHourDate. Example: entry 09:00, StopEntryHourDate 09:15: a 09:10 punch
                // counts as 09:00.
                if (_logic.Parameters.ParametersDto.MovementsInToleranceCountToWork)
                {
                    if (movDate >= schedule.EntryHourDate && movDate <= schedule.StopEntryHourDate)
                    {
                        movDate = schedule.EntryHourDate;
                    }
                    if (movDate <= schedule.ExitHourDate && movDate >= schedule.StartExitHourDate)
                    {
                        movDate = schedule.ExitHourDate;
                    }
                }
                // Wider windows: anything from StartEntryHourDate to StopEntryHourDate becomes
                // EntryHourDate, so early punches snap too. Anything from StartExitHourDate to
                // StopExitHourDate becomes ExitHourDate, late exits included.
                if (_logic.Parameters.ParametersDto.UseScheduleTimeIfMovementsInTolerancePeriod)
                {
                    if (movDate >= schedule.StartEntryHourDate && movDate <= schedule.StopEntryHourDate)
                    {
                        movDate = schedule.EntryHourDate;
                    }
                    if (movDate <= schedule.StopExitHourDate && movDate >= schedule.StartExitHourDate)
                    {
                        movDate = schedule.ExitHourDate;
                    }
                }
            }
            return movDate;
        }

        /// <summary>
        /// Walks the absences once and fills three totals from the same Hours and Minutes, with
        /// seconds dropped. The return value sums absences whose reason counts to effective hours,
        /// except the hours-balance reason. discountHours sums those with DiscountFromExpectedHours
        /// equal to 1, and discountFromCompensatoryBreak those with that flag set. One absence can
        /// count in all three. Null or empty input gives zero everywhere.
        /// </summary>
        public TimeSpan GetAbsencesTotalTimeForDay(List<AbsenceWithReasonDto> listAbsences, out TimeSpan discountHours, out TimeSpan discountFromCompensatoryBreak)
        {
            discountHours = TimeSpan.Zero;
            discountFromCompensatoryBreak = TimeSpan.Zero;
            var totalWorkAbsences = TimeSpan.Zero;


            if (listAbsences == null || listAbsences.Count == 0)
                return TimeSpan.Zero;
            foreach (var absenceWithReason in listAbsences)
            {
                // Absences without a loaded reason are left out of all three totals.
                if (absenceWithReason.Reason == null)
                    continue;
                TimeSpan absenceTime = new TimeSpan(absenceWithReason.Absence.Hours, absenceWithReason.Absence.Minutes, 0);

                if (absenceWithReason.Absence.Reason != Oids.idReasonsHoursBalance && absenceWithReason.Reason.CountToEffectiveHours == true)
                {
                    totalWorkAbsences = totalWorkAbsences.Add(absenceTime);
                }

                if (absenceWithReason.Reason.DiscountFromExpectedHours == 1)
                {
                    discountHours = discountHours.Add(absenceTime);
                }

                if (absenceWithReason.Reason.DiscountFromCompensatoryBreak == true)
                {
                    discountFromCompensatoryBreak = discountFromCompensatoryBreak.Add(absenceTime);
                }
            }

            return totalWorkAbsences;
        }

        /// <summary>
        /// Sums absences whose reason has DiscountFromExpectedHours equal to 0, the counterpart of
        /// discountHours in GetAbsencesTotalTimeForDay; any other value falls in neither. Absences
        /// with a null Reason are skipped.
        /// </summary>
        public TimeSpan GetTotalAbsencesForDay(List<AbsenceWithReasonDto> listAbsencesOfDay)
        {
            var totalAbsences = TimeSpan.Zero;
            if (listAbsencesOfDay == null || listAbsencesOfDay.Count == 0)
                return TimeSpan.Zero;
            foreach (var absenceWithReason in listAbsencesOfDay)
            {
                if (absenceWithReason.Reason != null && absenceWithReason.Reason.DiscountFromExpectedHours == 0)
                {
                    totalAbsences = totalAbsences.Add(new TimeSpan(absenceWithReason.Absence.Hours, absenceWithReason.Absence.Minutes, 0));
                }
            }

            return totalAbsences;
        }

        /// <summary>
        /// Writes an automatic exit only when the last row is an entry and the employee has a
        /// schedule, and returns true on every path. The table must have at least one row, and
        /// schedule must be non-null.
        /// </summary>
        public bool AutomaticCloseDays(string idEmployee, DataTable dtMoviments, ScheduleDto schedule, bool driveHour)
        {
            if (SharedUtils.IsEntryMovement(dtMoviments.Rows[dtMoviments.Rows.Count - 1]["movimentType"].ToString()) && schedule.EmployeeHasSchedule)
            {
                // For Isento schedules, the exit time is the last movement plus the work still
                // owed. Example: expected 8 h, 5 h 30 counted, last entry 14:00: the 2 h 30
                // difference puts the exit at 16:30. Only the Hours, Minutes and Seconds of the
                // difference are added, so whole days are not carried. Nothing is written once
                // expected hours are reached.
                if (schedule.Isento)
                {
                    var workHours = CalculateWorkHours(dtMoviments, schedule, driveHour);

                    if (schedule.TsExpectedWorkHours > workHours)
                    {
                        var diference = schedule.TsExpectedWorkHours - workHours;

                        var lastMovementDate = Convert.ToDateTime(dtMoviments.Rows[dtMoviments.Rows.Count - 1]["date"]);
                        var date = lastMovementDate.AddHours(diference.Hours).AddMinutes(diference.Minutes).AddSeconds(diference.Seconds);

                        // Skipped when IsDuplicatedMoviment reports a movement at that time for
                        // the employee.
                        if (!IsDuplicatedMoviment(date, idEmployee))
                        {
                            _logic.DbMethods.addMoviment(date, idEmployee, "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                "1b427d1e-48e0-43b4-b960-30020af78eaa", String.Empty, _logic.EmployeeDetails.User.IdUsers.ToString(),
                                "Saída automática de horário", "0", "", "", true, addTime: true);
                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "ApplicationCore (automaticOutEmployee) - automatic schedule out moviment added for employee (" +
                                       idEmployee + ")!");
                        }
                    }
                }
                else if (Convert.ToDateTime(dtMoviments.Rows[dtMoviments.Rows.Count - 1]["date"]) < schedule.StartExitHourDate &&
                         !IsDuplicatedMoviment(schedule.ExitHourDate, idEmployee))
                {
                    #region Check if employee forgot to close one task (automatic close it)
                    // Other schedules reach here only when the last movement is before
                    // StartExitHourDate and nothing exists at ExitHourDate. With
                    // AutomaticCloseTask on, the latest movement up to one second before
                    // ExitHourDate is compared with two movement types. On a match, a closing
                    // movement carrying the last exterior-work workCode is written first.
                    if (_logic.Parameters.ParametersDto.AutomaticCloseTask)
                    {
                        var lastMoviment = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployee, schedule.ExitHourDate.AddSeconds(-1));

                        if ((lastMoviment != null) && (lastMoviment.Rows.Count > 0))
                        {
                            var lastMovimentType = lastMoviment.Rows[0]["movimentType"].ToString();
                            if ((lastMovimentType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6") || (lastMovimentType == "84d060d0-e5a8-45f9-b867-5f3553d9418c"))
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Last employee moviment is entry task, forgot to close task. Automatic close");

                                var lastExteriorWorkMoviment = _logic.DbMethods.GetLastMovimentFromDateTimeExteriorWork(1, idEmployee, schedule.ExitHourDate);

                                if ((lastExteriorWorkMoviment != null) && (lastExteriorWorkMoviment.Rows.Count > 0))
                                {
                                    var lastWorkCode = lastExteriorWorkMoviment.Rows[0]["workCode"].ToString();

                                    // One second before the schedule exit keeps this closing
                                    // movement strictly ahead of the automatic exit written next,
                                    // so the two never share a timestamp.
                                    DateTime date = schedule.ExitHourDate.AddSeconds(-1);

                                    if (!IsDuplicatedMoviment(date, idEmployee))
                                    {
                                        _logic.DbMethods.addMoviment(date, idEmployee, "414bd01e-d4f4-4873-a2f2-30b748b36440",
                                        "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb",
                                        "Fecho de tarefa automático com movimento de assiduidade", lastWorkCode, "", "", true, addTime: true);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // The schedule exit is written whether or not a task was closed above.
                    _logic.DbMethods.addMoviment(schedule.ExitHourDate, idEmployee, "15fdeb65-f005-4af2-bce3-b65007b2044a",
                        "1b427d1e-48e0-43b4-b960-30020af78eaa", String.Empty, _logic.EmployeeDetails.User.IdUsers.ToString(), "Saída automática de horário", "0", "", "", true, addTime: true);
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "ApplicationCore (automaticOutEmployee) - automatic schedule out moviment added for employee (" + idEmployee + ")!");
                }
            }
            return true;
        }

        /// <summary>
        /// List version of AutomaticCloseDays with the same two branches and database writes. It
        /// does nothing for an empty list, and schedule must be non-null.
        /// </summary>
        public void AutomaticCloseDaysDto(Guid idEmployees, List<MovementDto> movementsList, ScheduleDto schedule, bool driveHour)
        {
            // Isento work hours count only movements whose WorkCode parses to an integer from -1
            // to 10, so non-numeric codes are left out. The last movement still comes from the
            // full list.
            var movimentsWithoutMeals = movementsList.Where(x => int.TryParse(x.WorkCode, out int intValue) && intValue >= -1 && intValue <= 10).ToList();
            MovementDto lastMovement = movementsList.LastOrDefault();
            if (lastMovement == null)
                return;

            if (SharedUtils.IsEntryMovement(lastMovement.MovimentType) && schedule.EmployeeHasSchedule)
            {
                if (schedule.Isento)
                {
                    var workHours = CalculateWorkHoursDto(movimentsWithoutMeals, schedule, driveHour);

                    if (schedule.TsExpectedWorkHours > workHours)
                    {
                        var diference = schedule.TsExpectedWorkHours - workHours;

                        var lastMovementDate = lastMovement.Date;
                        var date = lastMovementDate.AddHours(diference.Hours).AddMinutes(diference.Minutes).AddSeconds(diference.Seconds);

                        if (!IsDuplicatedMoviment(date, idEmployees.ToString()))
                        {
                            _logic.DbMethods.addMoviment(date, idEmployees.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                "1b427d1e-48e0-43b4-b960-30020af78eaa", String.Empty, _logic.EmployeeDetails.User.IdUsers.ToString(),
                                "Saída automática de horário", "0", "", "", true, addTime: true);
                            Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "ApplicationCore (automaticOutEmployee) - automatic schedule out moviment added for employee (" + idEmployees + ")!");
                        }
                    }
                }
                else if (lastMovement.Date < schedule.StartExitHourDate && !IsDuplicatedMoviment(schedule.ExitHourDate, idEmployees.ToString()))
                {
                    #region Check if employee forgot to close one task (automatic close it)
                    // Same task-closing and ExitHourDate rules as in AutomaticCloseDays.
                    if (_logic.Parameters.ParametersDto.AutomaticCloseTask)
                    {
                        var lastMoviment = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployees.ToString(), schedule.ExitHourDate.AddSeconds(-1));

                        if ((lastMoviment != null) && (lastMoviment.Rows.Count > 0))
                        {
                            var lastMovimentType = lastMoviment.Rows[0]["movimentType"].ToString();
                            if ((lastMovimentType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6") || (lastMovimentType == "84d060d0-e5a8-45f9-b867-5f3553d9418c"))
                            {
                                Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Last employee moviment is entry task, forgot to close task. Automatic close");

                                var lastExteriorWorkMoviment = _logic.DbMethods.GetLastMovimentFromDateTimeExteriorWork(1, idEmployees.ToString(), schedule.ExitHourDate);

                                if ((lastExteriorWorkMoviment != null) && (lastExteriorWorkMoviment.Rows.Count > 0))
                                {
                                    var lastWorkCode = lastExteriorWorkMoviment.Rows[0]["workCode"].ToString();

                                    DateTime date = schedule.ExitHourDate.AddSeconds(-1);

                                    if (!IsDuplicatedMoviment(date, idEmployees.ToString()))
                                    {
                                        _logic.DbMethods.addMoviment(date, idEmployees.ToString(), "414bd01e-d4f4-4873-a2f2-30b748b36440",
                                        "1b427d1e-48e0-43b4-b960-30020af78eaa", "", "4a4ba34f-3395-4544-843c-db227dd9c1fb",
                                        "Fecho de tarefa automático com movimento de assiduidade", lastWorkCode, "", "", true, addTime: true);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    _logic.DbMethods.addMoviment(schedule.ExitHourDate, idEmployees.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                        "1b427d1e-48e0-43b4-b960-30020af78eaa", String.Empty, _logic.EmployeeDetails.User.IdUsers.ToString(), "Saída automática de horário", "0", "", "", true, addTime: true);
                    Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "ApplicationCore (automaticOutEmployee) - automatic schedule out moviment added for employee (" + idEmployees + ")!");
                }
            }
        }

        /// <summary>
        /// Sums exit-to-next-entry gaps into workResume.BreakHoursTimeSpan, which is reset first.
        /// Movements with IgnoreToBreakTime are skipped, and times do not pass through
        /// CheckMovementParameters. A later exit before any entry restarts the gap, an entry with
        /// no prior exit adds nothing, and a final exit adds nothing. Example: out 13:00, in 14:00,
        /// out 16:00, in 16:15 gives 1 h 15.
        /// </summary>
        public void CalculateBreakHours(WorkResumeDto workResume, List<MovementDto> todayTimeMovementsList)
        {
            workResume.BreakHoursTimeSpan = TimeSpan.Zero;
            DateTime startHour = new DateTime();
            bool isStartBreakTime = false;

            foreach (var movement in todayTimeMovementsList)
            {
                if (movement.IgnoreToBreakTime == false)
                {
                    var movimentType = movement.MovimentType;
                    DateTime movimentDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);

                    // tipo - entrada/saída
                    if (SharedUtils.IsEntryMovement(movimentType))
                    {
                        if (isStartBreakTime)
                        {
                            workResume.BreakHoursTimeSpan += TimeSpan.FromTicks(movimentDate.Ticks - startHour.Ticks);
                        }
                        isStartBreakTime = false;
                    }
                    else if (SharedUtils.IsExitMovement(movimentType))
                    {
                        isStartBreakTime = true;
                        startHour = movimentDate;
                    }
                }
            }
        }

        #region Get current schedule break
        /// <summary>
        /// Picks the break a movement time belongs to, or null when the schedule has no break list.
        /// </summary>
        public BreakDto GetCorrectBreak(ScheduleDto schedule, DateTime dateMoviment)
        {
            if (schedule.BreaksList == null)
                return null;
            // A single break is returned only if the movement lies within 60 minutes of its
            // StartEntryHourDate or StopExitHourDate. Example: StartEntryHourDate 12:00,
            // StopExitHourDate 14:30, movement 10:30: 90 and 240 minutes away, so the result is
            // null.
            if (schedule.BreaksList.Count == 1)
            {
                BreakDto singleBreak = schedule.BreaksList[0];

                double entryDiff = Math.Abs((singleBreak.StartEntryHourDate - dateMoviment).TotalMinutes);
                double exitDiff = Math.Abs((singleBreak.StopExitHourDate - dateMoviment).TotalMinutes);

                //Limite de tempo se precisar
                if (entryDiff > 60 && exitDiff > 60)
                {
                    return null;
                }

                return singleBreak;
            }
            else
            {
                // With several breaks, the first one in list order whose
                // StartEntryHourDate..StopExitHourDate window holds the movement wins. An empty
                // list also reaches this branch and yields null.
                var breaksInRange = schedule.BreaksList
                .Where(br => dateMoviment >= br.StartEntryHourDate && dateMoviment <= br.StopExitHourDate);

                if (breaksInRange.Any())
                {
                    return breaksInRange.First();
                }

                // Otherwise the break with the nearest EntryHourDate or ExitHourDate wins. Ties go
                // to the smaller distance to ExitHourDate, then to list order, since OrderBy is
                // stable. Unlike the single-break case, no distance limit applies.
                return schedule.BreaksList
                    .Select(br => new
                    {
                        Break = br,
                        EntryDifference = Math.Abs((br.EntryHourDate - dateMoviment).TotalMinutes),
                        ExitDifference = Math.Abs((br.ExitHourDate - dateMoviment).TotalMinutes)
                    })
                    .OrderBy(x => Math.Min(x.EntryDifference, x.ExitDifference))
                    .ThenBy(x => x.ExitDifference)
                    .Select(x => x.Break)
                    .FirstOrDefault();
            }
        }
        #endregion
    }
}
