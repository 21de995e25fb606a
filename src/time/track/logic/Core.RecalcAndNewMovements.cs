/*
 * Reclassifies an employee's punches: RecalcMovements rebuilds one day and NewMoviment handles a
 * single punch arriving from a device. RecalcMovements works in two passes. First, when a one, two
 * or four moves a day parameter is set, it rewrites the isTimeMoviment and isAccessMoviment flags
 * in the database in one SQL batch, and drops the access movements from the caller's list. Then it
 * walks what remains and gives each movement that is not manually classified an entry, exit, break
 * or task type. NewMoviment rejects future, unknown-device, duplicate or in-tolerance punches,
 * resolves the employee, and hands the punch to one of several processing routines. Both methods
 * catch every exception and log it instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;
using Utils = time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Mutates movementsOfDay in place: entries are removed, appended and retyped, and the
        /// caller's list shows these changes. schedule must be non-null, and a null
        /// employeeVacations throws once a movement reaches the classification step; that exception
        /// is caught below. The "last earlier movement" lookups pick the latest one only if the
        /// list is in date order.
        /// </summary>
        public void RecalcMovements(List<MovementDto> movementsOfDay, ScheduleDto schedule, DateTime dateDay, EmployeeParameterSettings employeeParameters,
            List<AbsenceWithReasonDto> employeeAbsences, List<VacationDto> employeeVacations)
        {
            // If anything fails, the error is logged and the method returns normally. Any batch or
            // per-movement updates already sent stay applied.
            try
            {
                // The else-if chain below gives OneMoveADay priority over TwoMovesADay, and
                // TwoMovesADay over FourMovesADay. Only one mode is applied, even if several flags
                // are set.
                if (employeeParameters != null && (employeeParameters.OneMoveADay || employeeParameters.TwoMovesADay || employeeParameters.FourMovesADay))
                {
                    // The code below treats row 0 as the first movement of the schedule's day and
                    // the last row as the last one.
                    DataTable dtMovements = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(schedule.IdEmployees.ToString(),
                        schedule.StartOfDay, schedule.EndOfDay, true);

                    if (dtMovements != null && dtMovements.Rows.Count > 0)
                    {
                        System.Text.StringBuilder queries = new System.Text.StringBuilder();
                        // Every UPDATE below is added to this one batch, which starts with SET
                        // DATEFORMAT ymd, and is sent in a single call.
                        queries.AppendLine("SET DATEFORMAT ymd;");

                        if (employeeParameters.OneMoveADay)
                        {
                            // Only the first row stays a time movement. Example with 3 rows: row 0
                            // gets time 1 and access 0, while rows 1 and 2 get time 0 and access 1
                            // and leave movementsOfDay.
                            for (int i = 0; i < dtMovements.Rows.Count; i++)
                            {
                                queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '{0}', isAccessMoviment = '{1}' WHERE idMoviments = '{2}'",
                                    i == 0 ? 1 : 0, i != 0 ? 1 : 0, dtMovements.Rows[i]["idMoviments"]));

                                if (i != 0)
                                {
                                    // Matches by parsing the row id as a Guid, so the
                                    // classification loop below only sees the movements kept as
                                    // time movements.
                                    movementsOfDay.RemoveAll(x => x.IdMoviments == Guid.Parse(dtMovements.Rows[i]["idMoviments"].ToString()));
                                }
                            }
                        }
                        else if (employeeParameters.TwoMovesADay)
                        {
                            // The first and last rows are time movements and every middle row is
                            // access. Example with 4 rows: rows 0 and 3 are time, rows 1 and 2 are
                            // access and are removed. A single row is both first and last, so it
                            // stays time.
                            for (int i = 0; i < dtMovements.Rows.Count; i++)
                            {
                                queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '{0}', isAccessMoviment = '{1}' WHERE idMoviments = '{2}'",
                                    i == 0 || i == dtMovements.Rows.Count - 1 ? 1 : 0, i == 0 || i == dtMovements.Rows.Count - 1 ? 0 : 1, dtMovements.Rows[i]["idMoviments"]));

                                if (i != 0 && i != dtMovements.Rows.Count - 1)
                                {
                                    movementsOfDay.RemoveAll(x => x.IdMoviments == Guid.Parse(dtMovements.Rows[i]["idMoviments"].ToString()));
                                }
                            }
                        }
                        else if (employeeParameters.FourMovesADay)
                        {
                            // Break-based filtering happens only with more than four rows and a
                            // schedule that has breaks. Otherwise the else branch marks every row
                            // as time.
                            if (dtMovements.Rows.Count > 4 && schedule.EmployeeHasSchedule && schedule.BreaksList.Count > 0)
                            {
                                // Collects the ids that stay time movements: the first row, the
                                // last row, and any row inside a break window.
                                List<string> timeMovements = new List<string>();
                                timeMovements.Add(dtMovements.Rows[0]["idMoviments"].ToString());
                                timeMovements.Add(dtMovements.Rows[dtMovements.Rows.Count - 1]["idMoviments"].ToString());

                                queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", dtMovements.Rows[0]["idMoviments"]));
                                queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", dtMovements.Rows[dtMovements.Rows.Count - 1]["idMoviments"]));

                                foreach (var bre in schedule.BreaksList)
                                {
                                    // DataTable.Select with an inclusive date range from the
                                    // break's start entry to its stop exit. An id in several
                                    // overlapping windows is added more than once, and the
                                    // Contains check below is not affected.
                                    var breaksMovements = dtMovements.Select("date >= '" + SharedUtils.DateTimeToString(bre.StartEntryHourDate, "yyyy-MM-dd HH:mm:ss") + "' AND date <= '" +
                                        SharedUtils.DateTimeToString(bre.StopExitHourDate, "yyyy-MM-dd HH:mm:ss") + "'");

                                    foreach (var mov in breaksMovements)
                                    {
                                        timeMovements.Add(mov["idMoviments"].ToString());
                                        queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", mov["idMoviments"]));
                                    }
                                }

                                // Example: 6 rows and one break from 12:00 to 13:00 with punches
                                // at 12:01 and 12:58. Rows 0 and 5 plus those two punches stay
                                // time, and the two remaining rows become access and are removed
                                // from the list.
                                for (int i = 0; i < dtMovements.Rows.Count; i++)
                                {
                                    if (!timeMovements.Contains(dtMovements.Rows[i]["idMoviments"].ToString()))
                                    {
                                        queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '0', isAccessMoviment = '1' WHERE idMoviments = '{0}'", dtMovements.Rows[i]["idMoviments"]));

                                        movementsOfDay.RemoveAll(x => x.IdMoviments == Guid.Parse(dtMovements.Rows[i]["idMoviments"].ToString()));
                                    }
                                }
                            }
                            else
                            {
                                // Nothing is removed from movementsOfDay here, so every fetched
                                // movement is classified below.
                                for (int i = 0; i < dtMovements.Rows.Count; i++)
                                {
                                    queries.AppendLine(string.Format("UPDATE Moviments SET isTimeMoviment = '1', isAccessMoviment = '0' WHERE idMoviments = '{0}'", dtMovements.Rows[i]["idMoviments"]));
                                }
                            }
                        }

                        // Runs only when at least one row was fetched, so an empty day sends no
                        // batch.
                        _logic.DbMethods.ExecuteQueries(queries.ToString());
                    }
                }

                // Classifies in list order. The index i can be reset inside the loop after
                // removals, so the loop continues right after the current movement.
                if (movementsOfDay != null && movementsOfDay.Count > 0)
                {
                    for (int i = 0; i < movementsOfDay.Count; i++)
                    {
                        MovementDto movement = movementsOfDay[i];

                        // Takes the last list entry dated before this movement that is not a task
                        // movement. Null means this is the first time movement of the day.
                        MovementDto lastMovementOfDay = movementsOfDay.Where(m => m.Date < movement.Date && !SharedUtils.IsTaskMovement(m.MovimentType)).LastOrDefault();

                        // Only the final list entry counts as last, which decides exit work versus
                        // exit for break below.
                        bool lastMovementOfSequence = i == movementsOfDay.Count - 1;

                        // Runs for every movement, including manually classified ones, before they
                        // are skipped.
                        CheckMovementsParametersDto(movementsOfDay, movement, schedule);

                        // Manually classified movements keep their type. The branch below sets
                        // this flag, so later recalculations leave those movements alone.
                        if (!movement.ManualyClassified)
                        {
                            bool isHoliday = VerifyHolidays(dateDay, movement.IdEmployee.ToString());
                            // && binds tighter than ||, so a vacation matches if it starts within
                            // the day, or if its DateOfProccess equals dateDay exactly, time
                            // included.
                            VacationDto vacation = employeeVacations.FirstOrDefault(x => x.StartDate >= dateDay.Date && x.StartDate <= SharedUtils.GetEndDay(dateDay) || x.DateOfProccess == dateDay);

                            // In work-code classification mode, any non-task code decides entry or
                            // exit directly, without looking at earlier movements.
                            if (_logic.Parameters.ParametersDto.TimeMovementsClassifiedWithWorkCode && !SharedUtils.IsWorkCodeMovement(movement.WorkCode))
                            {
                                // Codes "1", "3", "5", "7" and "9" give entry work, and every
                                // other code, including null or empty, gives exit work. The
                                // database is written only when the type actually changes.
                                if (movement.WorkCode == "1" || movement.WorkCode == "3" || movement.WorkCode == "5" || movement.WorkCode == "7" || movement.WorkCode == "9")
                                {
                                    if (movement.MovimentType != Oids.idMovimentsTypeEntryWork)
                                    {
                                        movement.MovimentType = Oids.idMovimentsTypeEntryWork;
                                        movement.ManualyClassified = true;
                                        _logic.Database.UpdateMovementDto(movement);
                                    }
                                }
                                else
                                {
                                    if (movement.MovimentType != Oids.idMovimentsTypeExitWork)
                                    {
                                        movement.MovimentType = Oids.idMovimentsTypeExitWork;
                                        movement.ManualyClassified = true;
                                        _logic.Database.UpdateMovementDto(movement);
                                    }
                                }
                            }
                            else
                            {
                                // The task path below is taken only when no reason has this code
                                // and the code is a task code. A matching reason sends the
                                // movement to automatic analysis.
                                ReasonDto reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.Code == movement.WorkCode);
                                if (reason == null && SharedUtils.IsWorkCodeMovement(movement.WorkCode))
                                {
                                    // Finds the latest earlier task movement in the list, which
                                    // decides whether a task is currently open.
                                    MovementDto lastTaskMovement = movementsOfDay.Where(m => m.Date < movement.Date && SharedUtils.IsTaskMovement(m.MovimentType)).LastOrDefault();
                                    if (lastTaskMovement == null)
                                    {
                                        // With no earlier task movement that day, the movement
                                        // opens a task.
                                        UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeTaskStart, schedule, employeeParameters, reason, employeeAbsences);
                                    }
                                    else
                                    {
                                        // taskFinish is true when the previous task movement was a
                                        // task start or an exit to exterior work, meaning a task
                                        // is still open.
                                        bool sameTask = lastTaskMovement.WorkCode == movement.WorkCode;
                                        bool taskFinish = (lastTaskMovement.MovimentType == Oids.idMovimentsTypeExitToExteriorWork ||
                                            lastTaskMovement.MovimentType == Oids.idMovimentsTypeTaskStart);

                                        if (sameTask)
                                        {
                                            Utils.Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + (taskFinish ? "task stop" : "task start"));

                                            // Repeating the same code toggles the task: an open
                                            // task is stopped, otherwise a new one starts.
                                            UpdateMovementsDto(movementsOfDay, movement, taskFinish ? Oids.idMovimentsTypeTaskStop : Oids.idMovimentsTypeTaskStart, schedule,
                                                employeeParameters, reason, employeeAbsences);

                                            // TimeIgnoreTaskMovs is a window in minutes before
                                            // this movement, with both bounds exclusive. Example:
                                            // N=5 and a movement at 10:00. Task punches at 09:56
                                            // and 09:58 are both marked ignored, saved and
                                            // removed, while one at 09:55 falls outside the
                                            // window. A single punch inside the window is kept.
                                            if (_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
                                            {
                                                List<MovementDto> taskMovements = movementsOfDay.Where(m => m.Date > movement.Date.AddMinutes(-_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs) && m.Date < movement.Date && SharedUtils.IsTaskMovement(m.MovimentType))
                                                    .ToList();

                                                if (taskMovements != null && taskMovements.Count > 1)
                                                {
                                                    foreach (MovementDto movementDto in taskMovements)
                                                    {
                                                        movementDto.Ignored = true;
                                                        _logic.Database.UpdateMovementDto(movementDto);
                                                        movementsOfDay.Remove(movementDto);
                                                    }
                                                    // Removing earlier entries shifts indices, so i is
                                                    // re-synced to the current movement and the loop's
                                                    // i++ moves on to the next one.
                                                    i = movementsOfDay.IndexOf(movement);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (taskFinish)
                                            {
                                                // A different code while a task is open closes the
                                                // previous task one second earlier, under the
                                                // previous task's code. Example: new task at
                                                // 10:00:00, stop at 09:59:59.
                                                DateTime dateStopLastTask = movement.Date.AddSeconds(-1);
                                                if (!_logic.Parameters.ParametersDto.AllowMultipleTasksSimultaneously)
                                                {
                                                    // The created stop is appended to the end of the
                                                    // list only if creation succeeded, so the loop
                                                    // reaches it after the existing entries.
                                                    var newMovement = AddMovementDto(dateStopLastTask, movement.IdEmployee, movementSource: time.track.utils.Enums.MovementSource.Sistema, movimentType: Oids.idMovimentsTypeTaskStop,
                                                        workCode: lastTaskMovement.WorkCode);

                                                    if (newMovement.Success)
                                                    {
                                                        movementsOfDay.Add(newMovement.Data);
                                                    }
                                                }

                                                if (_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
                                                {
                                                    // The window is measured back from the generated
                                                    // stop time. The stop itself has exactly that date,
                                                    // so the strict < excludes it.
                                                    List<MovementDto> taskMovements = movementsOfDay.Where(m => m.Date > dateStopLastTask.AddMinutes(-_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs) && m.Date < dateStopLastTask && SharedUtils.IsTaskMovement(m.MovimentType)).ToList();
                                                    if (taskMovements != null && taskMovements.Count > 1)
                                                    {
                                                        foreach (MovementDto movementDto in taskMovements)
                                                        {
                                                            movementDto.Ignored = true;
                                                            _logic.Database.UpdateMovementDto(movementDto);
                                                            movementsOfDay.Remove(movementDto);
                                                        }
                                                        i = movementsOfDay.IndexOf(movement);
                                                    }
                                                }
                                            }

                                            Utils.Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Task Start");
                                            // The movement becomes a task start whether or not a
                                            // previous task was closed. It is written directly,
                                            // not through UpdateMovementsDto.
                                            if (movement.MovimentType != Oids.idMovimentsTypeTaskStart)
                                            {
                                                movement.MovimentType = Oids.idMovimentsTypeTaskStart;
                                                _logic.Database.UpdateMovementDto(movement);
                                            }
                                        }
                                    }
                                }
                                else if (_logic.Parameters.ParametersDto.AutomaticAnalyseMovs)
                                {
                                    // Schedule-based classification with break types needs a
                                    // schedule, no matching vacation and no holiday. Otherwise the
                                    // else branch only alternates entry and exit.
                                    if (schedule.EmployeeHasSchedule && vacation == null && !isHoliday)
                                    {
                                        // The first time movement of the day is always an entry,
                                        // in both branches.
                                        if (lastMovementOfDay == null)
                                        {
                                            UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeEntryWork, schedule, employeeParameters, reason, employeeAbsences);
                                        }
                                        else if (schedule.Isento) //funcionário isento de horário mas tem atribuído parâmetros
                                        {
                                            if (SharedUtils.IsEntryMovement(lastMovementOfDay.MovimentType))
                                            {
                                                // Exempt employees alternate between entry work and
                                                // exit work and never get break types.
                                                UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeExitWork, schedule, employeeParameters, reason, employeeAbsences);
                                            }
                                            else
                                            {
                                                UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeEntryWork, schedule, employeeParameters, reason, employeeAbsences);
                                            }
                                        }
                                        //ultimo movimento é de entrada
                                        else if (SharedUtils.IsEntryMovement(lastMovementOfDay.MovimentType))
                                        {
                                            // After an entry, only the final list entry becomes
                                            // exit work. Example with three movements: an exit at
                                            // index 1 becomes exit for break, and at index 2 it
                                            // becomes exit work.
                                            UpdateMovementsDto(movementsOfDay, movement, lastMovementOfSequence ? Oids.idMovimentsTypeExitWork : Oids.idMovimentsTypeExitForBreak,
                                                schedule, employeeParameters, reason, employeeAbsences);
                                        }
                                        //ultimo movimento não é de entrada
                                        else
                                        {
                                            // Index 0 becomes entry work and any later index
                                            // becomes entry after break.
                                            UpdateMovementsDto(movementsOfDay, movement, i == 0 ? Oids.idMovimentsTypeEntryWork : Oids.idMovimentsTypeEntryAfterBreak,
                                                schedule, employeeParameters, reason, employeeAbsences);
                                        }
                                    }
                                    else
                                    {
                                        // Without a usable schedule, or on vacation or a holiday,
                                        // classification is a plain entry/exit alternation based
                                        // on the previous movement.
                                        if (lastMovementOfDay == null)
                                        {
                                            UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeEntryWork, schedule, employeeParameters, reason, employeeAbsences);
                                        }
                                        else if (SharedUtils.IsEntryMovement(lastMovementOfDay.MovimentType))
                                        {
                                            UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeExitWork, schedule, employeeParameters, reason, employeeAbsences);
                                        }
                                        else
                                        {
                                            UpdateMovementsDto(movementsOfDay, movement, Oids.idMovimentsTypeEntryWork, schedule, employeeParameters, reason, employeeAbsences);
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
                // Logged with an empty message, and the caller gets no signal that the
                // recalculation stopped part way.
                Utils.Shared.Log.Error("", ex);
            }
        }

        /// <summary>
        /// Processes one punch and returns the chosen routine's result, or false when the punch is
        /// rejected or an exception occurs. pDate is the day used for the holiday and vacation
        /// checks. schedule is loaded from the punch time when not given.
        /// </summary>
        public bool NewMoviment(string idDevice, int verifyMethod, DateTime movementDate, int enrollNumber, int attState, bool verifyOtherMovs,
            string workCode, bool update, int tnaEvent, string idEmployees = "", string nameEmployee = "", DateTime? pDate = null, ScheduleDto schedule = null)
        {
            try
            {
                // Defaults the reference day to the punch's calendar date, so callers can pass a
                // different day to attribute the punch elsewhere.
                if(pDate == null) { pDate = movementDate.Date; }

                // Compares against the local clock. With the parameter on, a device clock set
                // ahead rejects every punch.
                if(_logic.Parameters.ParametersDto.IgnoreMovimentsDateGreaterThanToday && movementDate > DateTime.Now)
                {
                    Utils.Shared.Log.Debug($"New moviment ignored. Date from device ({movementDate:yyyy-MM-dd HH:mm:ss}) is greater than today ({DateTime.Now:yyyy-MM-dd HH:mm:ss}), employee number: {enrollNumber}, idDevice: {idDevice}");
                    return false;
                }

                // The device row is required, and its exclusiveTaskDevice column is read further
                // down.
                DataTable dt = _logic.DbMethods.getDevicesById(idDevice);
                if (dt == null || dt.Rows.Count == 0)
                {
                    Utils.Shared.Log.Debug("device not found: " + idDevice);
                    return false;
                }

                DataTable dtMovSequence = null;
                // When no employee id is given, it looks the employee up by device number first,
                // then by employee number. The fallback runs only when the first query returned an
                // empty table, not a null one.
                if (idEmployees == "")
                {
                    DataTable dtEmployee = _logic.DbMethods.GetEmployeeFromDeviceNumber(enrollNumber, false);
                    if (dtEmployee != null && dtEmployee.Rows.Count == 0)
                    {
                        dtEmployee = _logic.DbMethods.GetEmployeeFromNumber(enrollNumber, false, false);
                    }

                    if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                    {
                        idEmployees = dtEmployee.Rows[0]["idEmployees"].ToString();
                        nameEmployee = dtEmployee.Rows[0]["name"].ToString();
                    }
                }

                if (idEmployees != "")
                {
                    // On a device flagged exclusive for tasks, any non-task code is replaced with
                    // "11" before further processing.
                    if (Convert.ToBoolean(dt.Rows[0]["exclusiveTaskDevice"]) && !SharedUtils.IsWorkCodeMovement(workCode))
                    {
                        workCode = "11";
                        Utils.Shared.Log.Debug("Device is exclusive for tasks");
                    }

                    //verificar se movimento já existe
                    dtMovSequence = _logic.DbMethods.GetLastMovimentFromDateTime(1, idEmployees, movementDate);
                    // The log entry is written before the duplicate and tolerance checks, so
                    // rejected punches are logged too.
                    if (verifyOtherMovs)
                    {
                        //add a log of this movement for search in future
                        _logic.DbMethods.AddMovimentsLogs(idEmployees, movementDate, movementDate.Day, movementDate.Month, movementDate.Year, verifyMethod, idDevice);

                        //Verify if already exist
                        if (IsDuplicatedMoviment(movementDate, idEmployees, true))
                        {
                            Utils.Shared.Log.Debug(string.Format("Already exist movement in database, number: {0}, date: {1}, idDevice: {2}", enrollNumber,
                                SharedUtils.DateTimeToString(movementDate, "yyyy-MM-dd HH:mm:ss"), idDevice));
                            // Rejects the punch when IsDuplicatedMoviment reports one at this date
                            // for this employee.
                            return false;
                        }

                        //ignorar movimentos dentro do intervalo de tempo configurado
                        if (IgnoreMinInterval(idEmployees, movementDate, dtMovSequence))
                        {
                            // IgnoreMinInterval compares against dtMovSequence, the last movement
                            // fetched just above for this punch time.
                            Utils.Shared.Log.Debug(string.Format("Already has moviment in tolerance, idEmployees: {0}, number: {1}, date: {2}", idEmployees, enrollNumber, movementDate));
                            return false;
                        }
                    }
                }
                else
                {
                    // Se não encontrar como funcionario pode ser um movimento em tarefas
                    return CheckIfTaskAsEmployee(enrollNumber.ToString(), movementDate);
                }

                // Verificar se o colaborador está de férias
                int idVacation = 0;
                // Holiday and vacation are checked for pDate, not movementDate. The vacation id
                // from the out parameter is not used afterwards.
                bool isHoliday = VerifyHolidays((DateTime)pDate, idEmployees);
                bool employeeIsOnVacations = IsEmployeeOnVacations(idEmployees, (DateTime)pDate, out idVacation);
                // Guid.Parse throws on a malformed idEmployees, and the catch below turns that
                // into false.
                if(schedule == null) { schedule = GetScheduleFromMovementDate(Guid.Parse(idEmployees), movementDate); }

                // Runs for every punch that passed the checks, before any dispatch, with an empty
                // name and idSiren.
                CheckMovementsParameters(idEmployees, workCode, movementDate, idDevice, nameEmployee: "", idSiren: "", schedule);

                // The dispatch order matters: work-code time classification first, then the task
                // path, then automatic or manual analysis.
                if (_logic.Parameters.ParametersDto.TimeMovementsClassifiedWithWorkCode && !SharedUtils.IsWorkCodeMovement(workCode))
                {
                    return ProcessTimeMovementsClassifiedWithWorkCode(enrollNumber.ToString(), workCode, update, movementDate, idEmployees, nameEmployee, schedule, idDevice, tnaEvent);
                }

                //encontrar razão a partir do código
                ReasonDto reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.Code == workCode);
                // As in RecalcMovements, the task path is taken only for a task code that matches
                // no reason.
                if (reason == null && SharedUtils.IsWorkCodeMovement(workCode))
                {
                    return ProcessTaskMovement(idEmployees, workCode, movementDate, idDevice, nameEmployee, schedule, tnaEvent, update);
                }

                //Last movement from current day
                dtMovSequence = _logic.DbMethods.GetLastTimeMovementFromInterval(1, idEmployees, schedule.StartOfDay, movementDate.AddSeconds(-1));

                /*OPÇÃO (1. ANALISAR AUTOMATICAMENTE) [parametrizável, *O colaborador tem horário no respetivo dia, tem tolerância de acesso (está dentro da tolerância ENTRADA e SAÍDA), não é feriado de encerramento, não está de férias e
                 * não está em banco de horas]
                 1.1. Caso seja o primeiro movimento do dia e seja de acesso, automaticamente faz o cálculo para classificar o movimento como entrada/saída e ordem dos movimentos/horas Entrada/Saída.
                 1.2. Se já der primeiro movimento no dia, faz o cálculo todo para classificar o movimento de acordo com o horário do colaborador e últimos movimentos.*/
                if (_logic.Parameters.ParametersDto.AutomaticAnalyseMovs)
                {
                    // dtMovSequence here holds the last time movement from the schedule's start up
                    // to one second before the punch, so a movement at the same instant is not
                    // counted.
                    return ProccessAutomaticAnalyseMovements(schedule, employeeIsOnVacations, isHoliday, idEmployees, movementDate, dtMovSequence, update, nameEmployee, idDevice, workCode, tnaEvent, reason);
                }
                else
                {
                    // Manual processing also receives attState and enrollNumber, which the
                    // automatic path does not get.
                    return ProccessManualMovements(schedule, employeeIsOnVacations, isHoliday, idEmployees, movementDate, dtMovSequence, update, nameEmployee, idDevice, workCode, tnaEvent, attState, enrollNumber, reason);
                }
            }
            catch (Exception ex)
            {
                // Every path in the try block returns, so execution only continues past here after
                // an exception.
                Utils.Shared.Log.Error("Error processing new moviment: " + ex.Message, ex);
            }

            // This debug line is therefore written only for punches whose processing threw an
            // exception.
            Utils.Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "New movement end: idDevice: " + idDevice + "; enrollNumber: " + enrollNumber.ToString() + "; date: " + movementDate.ToString());

            return false;
        }
    }
}
