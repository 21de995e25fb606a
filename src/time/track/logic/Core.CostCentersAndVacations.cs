/*
 * Decides which cost center an employee's day is charged to, and books or edits vacation requests
 * for the Core class. HandleEmployeesCostCenterAllocation writes a per-day allocation row whose
 * value comes from GetCostCenterAllocation. That method prefers a fixed center, then the center
 * seen most often in the day's movements, then the employee's base center. SaveNewVacations runs a
 * chain of checks (overlap, absences, department limit, countable days, balance), and each failed
 * check returns its own negative code. It then narrows one-day requests to half-day hours with
 * GetHalfDayStarEndDate and schedule data before inserting or updating records. Every saved change
 * then passes through approval, tracking, optional recalculation and a refresh of the yearly
 * vacation summary.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using time.track.logic.Dtos;
using time.track.utils;
using DataLayer;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Returns true only when the employee has a schedule on the date and the date is neither a
        /// holiday, a vacation nor an absence. The schedule is passed by ref so a caller can supply
        /// one already loaded. When it is null, one is built here and handed back, so later calls
        /// for the same date can reuse it.
        /// </summary>
        public bool EmployeeHasScheduleAndIsNotHolidaysVacationOrAbsence(DateTime date, string idEmployees, ref Schedules schedule)
        {
            if (schedule == null)
                schedule = new Schedules(_logic, idEmployees, date, true);

            if (schedule == null || schedule.SchedulesDto.EmployeeHasSchedule == false)
                return false;
            // All three checks run every time, with no early exit. The absence check is bounded by
            // the schedule's own start and end of day and uses its Isento flag.
            var isHoliday = VerifyHolidays(date, idEmployees);
            var isOnVac = IsEmployeeOnVacations(idEmployees, date, out _);
            var isAbence = IsEmployeeOnAbsenceForDate(idEmployees, date, out DataTable _, schedule.SchedulesDto.StartOfDay, schedule.SchedulesDto.EndOfDay, schedule.SchedulesDto.Isento);
            return (isHoliday == false && isOnVac == false && isAbence == false);
        }

        /// <summary>
        /// Regista os movimentos de presença do colaborador para determinar a centro de custo onde esteve mais tempo
        /// Caso este já tenha alterado manualmente o seu centro de custo, não atualiza
        /// </summary>
        /// <param name="employeesWorkResumeInformation"></param>
        /// <param name="date"></param>
        /// <param name="todayTimeMovementsList"></param>
        /// <param name="idEmployee"></param>
        public void HandleEmployeesCostCenterAllocation(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime date, List<MovementDto> todayTimeMovementsList, string idEmployee)
        {
            // The lookup window is the whole calendar day, from midnight to
            // SharedUtils.GetEndDay(date). The same window is written on insert or update, so the
            // stored row matches later lookups.
            var costCenterAllocation = _logic.DbMethods.GetEmployeesCostCenterAllocation(idEmployee, date.Date, SharedUtils.GetEndDay(date));
            if (costCenterAllocation == null || costCenterAllocation.Rows.Count == 0)
            {
                // There is no row for the day yet, so one is created. GetCostCenterAllocation is
                // only evaluated on the paths that actually write.
                _logic.DbMethods.AddEmployeesCostCenterAllocation(idEmployee, GetCostCenterAllocation(employeesWorkResumeInformation, todayTimeMovementsList), date.Date, SharedUtils.GetEndDay(date));
            }
            else
            {
                // Only the first returned row is considered; any further rows for the same day are
                // left untouched.
                var row = costCenterAllocation.Rows[0];
                // A row flagged as manually changed is kept as is, so a user's choice survives
                // later runs. False is passed as the fallback, so a flag that can't be read lets
                // the row be overwritten.
                if (!SharedUtils.GetBool(row["manualChange"], false))
                {
                    // Não foi o colaborador que alterou o centro, podemos atualizar
                    _logic.DbMethods.UpdateEmployeesCostCenterAllocation(row["id"].ToString(), idEmployee, GetCostCenterAllocation(employeesWorkResumeInformation, todayTimeMovementsList), date.Date, SharedUtils.GetEndDay(date));
                }
            }
        }


        /// <summary>
        /// Devolve o ID de um centro de custo presuntivo onde o colaborador esteve mais tempo de acordo com os seus movimentos de presença naquele dia
        /// </summary>
        /// <param name="employeesWorkResumeInformation"></param>
        /// <param name="todayTimeMovementsList"></param>
        /// <returns></returns>
        public string GetCostCenterAllocation(EmployeesWorkResumeInformation employeesWorkResumeInformation, List<MovementDto> todayTimeMovementsList)
        {

            // Fixed default id, returned when no rule below picks a cost center. That includes
            // movements that exist but match no known device, and a caught exception.
            string costCenterAllocation = "623e6c22-5f51-469d-851e-818b95d5bf32";

            try
            {
                // Precedence: a fixed cost center on the employee wins outright. Next comes the
                // most frequent center among the day's movements, and the employee's base center
                // only when there are no movements at all.
                if (employeesWorkResumeInformation.Employee.FixedCostCenter == true)
                {
                    // se ele tem alocado fixo ao colaborador, então sai
                    costCenterAllocation = employeesWorkResumeInformation.Employee.IdCostCenter.ToString();
                }
                else
                {
                    if (todayTimeMovementsList.Count > 0)
                    {
                        // Tally of movements per cost center; each valid movement adds one,
                        // whatever its duration.
                        Dictionary<Guid, int> dicResults = new Dictionary<Guid, int>();

                        // contar quantos movimentos foram por cada centro de custo
                        foreach (MovementDto row in todayTimeMovementsList)
                        {
                            // Movements whose device equals Oids.idDevices are skipped. Devices
                            // not found in the cached AuxiliarTables.Devices list are also
                            // ignored, so neither counts toward any center.
                            if (row.Device != Oids.idDevices)
                            {
                                DeviceDto device = _logic.AuxiliarTables.Devices.FirstOrDefault(x => x.IdDevices == row.Device);
                                if (device != null)
                                {
                                    Guid zoneAssigned = device.IdCostCenterAffectation;
                                    // When the device's affectation equals Oids.idCostCenter, the
                                    // device's own IdCostCenter is counted instead of the
                                    // affectation.
                                    Guid finalOperationalZone = zoneAssigned == Oids.idCostCenter ? device.IdCostCenter : zoneAssigned;

                                    if (!dicResults.ContainsKey(finalOperationalZone))
                                    {
                                        dicResults[finalOperationalZone] = 0;
                                    }
                                    dicResults[finalOperationalZone]++;
                                }
                            }
                        }
                        if (dicResults.Count > 0)
                        {
                            // The center with the highest count wins. For example, movements on
                            // devices mapped to A, A and B give counts A=2 and B=1, and return A.
                            Guid mostFrequentValue = dicResults.OrderByDescending(kv => kv.Value).First().Key;
                            costCenterAllocation = mostFrequentValue.ToString();
                        }

                    }
                    else
                    {
                        // se o ele não tem movimentos, assumimos o base do colaborador
                        var dt = _logic.DbMethods.GetEmployeesCostCenter(employeesWorkResumeInformation.Employee.IdEmployees.ToString());
                        // If no base center row exists, the fixed default id is kept.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            costCenterAllocation = dt.Rows[0]["idCostCenter"].ToString();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the method still returns whatever
                // costCenterAllocation held at that point.
                _logic.LogExceptions("", ex, MethodBase.GetCurrentMethod().Name);
            }

            return costCenterAllocation;
        }



        /// <summary>
        /// A whole-day vacation (type "0") with no comment, booked by the data assignment panel;
        /// action "Create" inserts it.
        /// </summary>
        public int SaveNewVacations(string idVacation, string idEmployee, string empNumber, DateTime startDate, DateTime endDate, string action)
        {
            // Any action other than "Create", including null, takes the update path for
            // idVacation.
            return SaveNewVacations(idVacation, idEmployee, empNumber, startDate, endDate, "", action == "Create", "0");
        }

        /// <summary>
        /// Returns 1 on success, 2 when saved but some days
        /// fell in blocked periods, and a negative code for each rejection: -1 overlapping
        /// vacation, -2 absence overlap, -3 department limit, -4 no countable days, -5 or -7 not
        /// enough balance, -6 absence overlap after half-day hours are set, -8 update failed or
        /// an exception was caught.
        /// </summary>
        public int SaveNewVacations(string idVacation, string idEmployee, string empNumber, DateTime startDate, DateTime endDate, string comm, bool insert, string idTypeVac)
        {
            // Stays 1 unless a rejection code is returned, or blocked days change it to 2 after an
            // insert.
            int result = 1;
            // A double because a single-day request can become half a day (0.5).
            double numbDays;


            try
            {

                // alreadyExists runs first. On insert, any vacation in the range rejects the
                // request; on update, only a vacation with a different id does, so editing a
                // record over its own dates is allowed.
                if (alreadyExists(startDate, endDate, idEmployee) && (insert || _logic.DbMethods.getEmployeeVacationsByPeriod(idEmployee, startDate, endDate).Rows.Cast<DataRow>().Any(r => r["idVacations"].ToString() != idVacation)))
                {
                    result = -1;
                    return result;
                }

                // The absence query runs before the type test, but only whole-day type "0" is
                // rejected here. The end is pushed to 23:59 of endDate's day, so absences late on
                // the last day are caught. Half-day types get their own absence check later, using
                // their narrowed hours.
                if (alreadyExistsAbsences(idEmployee, startDate, endDate.Date.AddDays(1).AddMinutes(-1)) && idTypeVac == "0")
                {
                    result = -2;
                    return result;
                }

                // A limit of zero or less turns the department check off.
                if (_logic.Parameters.ParametersDto.LimitDepartmentVacations > 0)
                {
                    var dtEmployee = _logic.DbMethods.GetEmployeeDepartment(idEmployee);
                    if (dtEmployee != null && dtEmployee.Rows.Count > 0)
                    {
                        var dtDepartmentVacations = _logic.DbMethods.GetVacationsByDepartment(dtEmployee.Rows[0]["idDepartment"].ToString(), startDate, endDate);
                        // Rejects when the department has more vacation rows in the range than the
                        // limit and at least one of them belongs to someone else. Example: limit 2
                        // with three rows, one of them another employee's, gives -3. Three rows
                        // that are all this employee's pass.
                        if (dtDepartmentVacations != null && dtDepartmentVacations.Rows.Count > _logic.Parameters.ParametersDto.LimitDepartmentVacations)
                        {
                            foreach (DataRow rw in dtDepartmentVacations.Rows)
                            {
                                if (rw["idEmployees"].ToString() != idEmployee)
                                {
                                    result = -3;
                                    return result;
                                }
                            }
                                
                        }
                    }
                }

                // When exactly one day counts, the range is narrowed to that day's half-day hours.
                // Every type except the single id compared below is then counted as 0.5 instead of
                // 1. GetHalfDayStarEndDate always overwrites both dates, using startDate as the
                // day.
                numbDays = Utils.CalculateNumbDaysVacations(_logic, idEmployee, startDate, endDate, idTypeVac);
                if (numbDays == 1)
                {
                    GetHalfDayStarEndDate(out startDate, out endDate, idTypeVac, idEmployee, startDate);
                    if (idTypeVac != "146ed7d9-3108-4b71-a3e1-7cef7698e43a")
                    {
                        numbDays = 0.5;
                    }
                }

                // Zero or negative countable days yield -4 before any summary is read.
                if (numbDays <= 0)
                {
                    result = -4;
                    return result;
                }

                // The summary is read for startDate's year only; when it is missing, it is
                // calculated and read again. If it is still empty, reading Rows[0] below throws
                // and the catch returns -8.
                var dt = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);

                if (dt.Rows.Count < 1)
                {
                    _logic.Core.CalcVacationsResume(idEmployee, startDate.Year);
                    dt = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);
                }

                var notAllowDates = _logic.DbMethods.GetEmployeesNotAllowVacations(idEmployee);

                _logic.DbMethods.getEmployee(idEmployee, false);

                if (insert == true) // Colaborador criou um novo pedido de ferias. Verifica se ainda tem dias disponiveis.
                {
                    var total = Convert.ToDouble(dt.Rows[0]["total"]);
                    var older = Convert.ToDouble(dt.Rows[0]["older"]);
                    var used = Convert.ToDouble(dt.Rows[0]["used"]);

                    // Available balance is this year's total plus carried-over days minus days
                    // already used. For example, total 22, older 3 and used 20 give 5, so a 6-day
                    // request returns -5.
                    var totalDisp = total + older - used;
                    if (numbDays > totalDisp)
                    {
                        result = -5;
                        return result;
                    }

                    int resultVac = 0;

                    // Half-day requests take their hours from the day's schedule, overwriting the
                    // range from GetHalfDayStarEndDate. With no schedule, that range is kept. Only
                    // the first schedule row is read.
                    if (numbDays < 1)
                    {
                        if (_logic.Core.HasEmployeeSchedule(idEmployee, startDate, out DataTable dtSchedule, out _, out _))
                        {
                            string idScheduleAux = "0";
                            DateTime entryHour = default(DateTime);
                            DateTime exitHour = default(DateTime);
                            idScheduleAux = dtSchedule.Rows[0]["idSchedules"].ToString();
                            entryHour = Convert.ToDateTime(dtSchedule.Rows[0]["entryHour"]);
                            exitHour = Convert.ToDateTime(dtSchedule.Rows[0]["exitHour"]);
                            bool isento = Convert.ToBoolean(dtSchedule.Rows[0]["isento"]);
                            var minWorkHours = Convert.ToDateTime(dtSchedule.Rows[0]["minWorkHours"]);
                            // Integer halving of the hour part only: 08:30 gives 4 and 09:00 also
                            // gives 4, so minutes are dropped. GetHalfDayStarEndDate instead
                            // halves hours and minutes as doubles.
                            var hourFromMinWorkHours = Convert.ToInt32(minWorkHours.Hour) / 2;
                            // For an Isento schedule, the half day is placed at fixed clock times:
                            // "Inicio" runs from 14:00 and "Fim" from 09:00, each for the halved
                            // hours. With 8 minimum hours that gives 14:00 to 18:00 or 09:00 to
                            // 13:00. Any other type leaves the dates unchanged.
                            if (isento)
                            {
                                if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                {
                                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 14, 00, 0);
                                    endDate = startDate.AddHours(hourFromMinWorkHours);
                                } else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                {
                                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 09, 00, 0);
                                    endDate = startDate.AddHours(hourFromMinWorkHours);
                                }
                            } else
                            {
                                var dtBreaks = _logic.DbMethods.getSchedulesBreaks(idScheduleAux);
                                // A null breaks table leaves the dates as they were.
                                if (dtBreaks != null)
                                {
                                    if (dtBreaks.Rows.Count > 0)
                                    {
                                        DateTime SchedBreakEntryHour = default(DateTime);
                                        DateTime SchedBreakExitHour = default(DateTime);
                                        // With several breaks, the scan stops at the first row
                                        // whose breakType equals the compared id, whether or not
                                        // the vacation type matched. If no row matches, the dates
                                        // are left unchanged.
                                        if (dtBreaks.Rows.Count > 1) //Se estiver mais do que uma pausa por periodo considera se, por omissao, que a pausa que conta no horario é a descanso
                                        {
                                            for (int i = 0; i < dtBreaks.Rows.Count; i++)
                                            {
                                                if (dtBreaks.Rows[i]["breakType"].ToString() == "272a6f64-53aa-4a69-bb2b-f7001d26bc4e")
                                                {
                                                    SchedBreakEntryHour = Convert.ToDateTime(dtBreaks.Rows[i]["entryHour"]);
                                                    SchedBreakExitHour = Convert.ToDateTime(dtBreaks.Rows[i]["exitHour"]);
                                                    // With a break, "Inicio" runs from the break's start
                                                    // to the schedule exit, and "Fim" from the schedule
                                                    // entry to the break's end. Example: entry 09:00,
                                                    // break 13:00 to 14:00 and exit 18:00 give 13:00 to
                                                    // 18:00 and 09:00 to 14:00.
                                                    if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                                    {
                                                        startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, SchedBreakEntryHour.Hour, SchedBreakEntryHour.Minute, SchedBreakEntryHour.Second);
                                                        endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                                        break;
                                                    } else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                                    {
                                                        startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                        endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, SchedBreakExitHour.Hour, SchedBreakExitHour.Minute, SchedBreakExitHour.Second);
                                                        break;
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A single break is used whatever its type, with the
                                            // same split as above.
                                            SchedBreakEntryHour = Convert.ToDateTime(dtBreaks.Rows[0]["entryHour"]);
                                            SchedBreakExitHour = Convert.ToDateTime(dtBreaks.Rows[0]["exitHour"]);
                                            if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                            {
                                                startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, SchedBreakEntryHour.Hour, SchedBreakEntryHour.Minute, SchedBreakEntryHour.Second);
                                                endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                            } else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                            {
                                                startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                                endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, SchedBreakExitHour.Hour, SchedBreakExitHour.Minute, SchedBreakExitHour.Second);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // nesta situação temos o meio dia de ferias
                                        if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                        {
                                            // Without breaks, the half day is the last half of the
                                            // minimum hours before exit, for example exit 18:00
                                            // with 8 minimum hours gives 14:00 to 18:00. The hour
                                            // arithmetic is not wrapped, so values below 0 or
                                            // above 23 make the DateTime constructor throw, and
                                            // the outer catch then returns -8.
                                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, exitHour.Hour - hourFromMinWorkHours, exitHour.Minute, exitHour.Second);
                                            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                                        }
                                        else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                        {
                                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                                            // Without breaks, "Fim" runs from entry for the halved
                                            // hours; for example, 09:00 plus 4 gives 09:00 to
                                            // 13:00. A resulting hour above 23 throws, and the
                                            // method ends in -8.
                                            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, entryHour.Hour + hourFromMinWorkHours, entryHour.Minute, entryHour.Second);
                                        }
                                    }
                                }
                            }
                        }
                        // Absence check against the narrowed half-day hours. The helper only
                        // queries while its cursor is before the end, so a range that starts and
                        // ends at the same moment never queries and passes.
                        if (alreadyExistsAbsences(idEmployee, startDate, endDate))
                        {
                            result = -6;
                            return result;
                        }
                    }
                    bool atLeastOneNotAllowedDate = false;
                    // Walks day by day from startDate to endDate inclusive, keeping startDate's
                    // time of day; a half-day range within one day gives one pass.
                    for (DateTime d = startDate; d <= endDate; d = d.AddDays(1))
                    {

                        // Days inside a blocked period from GetEmployeesNotAllowVacations are
                        // skipped without booking. They are also remembered, so the overall result
                        // becomes 2.
                        if (notAllowDates.Select(string.Format("startDate <= '{0}' AND endDate >= '{0}' ", Utils.DateTimeToString(d))).Length > 0)
                        {
                            atLeastOneNotAllowedDate = true;
                            continue;
                        }

                        // Because && binds tighter than ||, this reads as (has a schedule and is
                        // not a holiday) or VacationsWithoutSchedule. With that parameter set,
                        // every non-blocked day is booked, holidays included.
                        if (_logic.Core.HasEmployeeSchedule(idEmployee, d, out _, out _, out _) && !_logic.Core.VerifyHolidays(d, idEmployee) || _logic.Parameters.ParametersDto.VacationsWithoutSchedule)
                        {
                            bool validated = true;

                            // Approval is checked with "-1" as the record id because the record
                            // does not exist yet. When AdminApprovalBool is true, the record is
                            // saved as validated without asking.
                            if (_logic.EmployeeDetails.User.AdminApprovalBool == false)
                            {
                                validated = _logic.Core.CheckApprovedOrNot("vacations", "-1", _logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, _logic.EmployeeDetails.User.AutomaticApproval, true);
                            }
                            string idNewVacation = string.Empty;

                            // A half day becomes one record from d to the narrowed end, with its
                            // fractional count. A full day becomes one record per day, from d to
                            // one minute before the next day, counted as 1.
                            if (numbDays < 1)
                            {
                                resultVac = _logic.DbMethods.addEmployeeVacations(idEmployee, d, endDate, numbDays, comm, validated, idTypeVac, ref idNewVacation);
                            }
                            else
                            {
                                resultVac = _logic.DbMethods.addEmployeeVacations(idEmployee, d, d.AddDays(1).AddMinutes(-1), 1, comm, validated, idTypeVac, ref idNewVacation);
                            }

                            // idNewVacation is filled through ref by addEmployeeVacations, so
                            // approvals and tracking refer to the record just inserted for this
                            // day.
                            _logic.Core.AddOrUpdateApprovals("vacations", idNewVacation, _logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, validated, true);

                            _logic.Core.CheckTrackingRequests(idNewVacation, "vacations", idEmployee, validated, false, "");

                            if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                            {
                                // Recalculation is limited to the single day just booked.
                                _logic.Core.RecalcData(null, idEmployee, d, d);
                            }


                        }
                    }
                    // resultVac holds only the last insert's result. It stays 0 when no day was
                    // booked, so the summary is refreshed in that case too.
                    if (resultVac >= 0)
                    {
                        _logic.Core.RefreshVacationsResume(idEmployee, startDate.Year, "-1");

                        if (atLeastOneNotAllowedDate)
                        {
                            result = 2;
                        }
                    }
                }
                else // Colaborador alterou pedido de férias.
                {
                    //verifica se ainda tem resumo de férias para alterar o dia.

                    var totalAlt = Convert.ToDouble(dt.Rows[0]["total"]);
                    var olderAlt = Convert.ToDouble(dt.Rows[0]["older"]);
                    var usedAlt = Convert.ToDouble(dt.Rows[0]["used"]);
                    var dtVacations = _logic.DbMethods.getEmployeeVacations(idEmployee, false);
                    string filter = string.Format("idVacations = '{0}'", idVacation);

                    DataRow[] filteredArrayAlt = dtVacations.Select(filter);

                    // For an edit, the days held by the record being changed are added back before
                    // comparing. For example, total 22, older 0, used 22 and an existing 2-day
                    // record allow up to 2 days; more returns -7. If no record matches idVacation,
                    // indexing [0] throws and the catch returns -8.
                    var totalDispAlt = totalAlt + olderAlt - usedAlt + Convert.ToDouble(filteredArrayAlt[0]["numberDays"]);
                    if (numbDays > totalDispAlt)
                    {
                        result = -7;
                        return result;
                    }

                    // verifica se existe escala (se existir coloca o inicio e fim da escala)
                    if (numbDays < 1)
                    {
                        // Same half-day placement as the insert path, applied to the edited range.
                        if (_logic.Core.HasEmployeeSchedule(idEmployee, startDate, out DataTable dtScheduleEdit, out _, out _))
                        {
                            string idScheduleAuxEdit = "0";
                            DateTime entryHourEdit = default(DateTime);
                            DateTime exitHourEdit = default(DateTime);
                            idScheduleAuxEdit = dtScheduleEdit.Rows[0]["idSchedules"].ToString();
                            entryHourEdit = Convert.ToDateTime(dtScheduleEdit.Rows[0]["entryHour"]);
                            exitHourEdit = Convert.ToDateTime(dtScheduleEdit.Rows[0]["exitHour"]);
                            bool isentoEdit = Convert.ToBoolean(dtScheduleEdit.Rows[0]["isento"]);
                            var minWorkHoursEdit = Convert.ToDateTime(dtScheduleEdit.Rows[0]["minWorkHours"]);
                            var hourFromMinWorkHoursEdit = Convert.ToInt32(minWorkHoursEdit.Hour) / 2;
                            if (isentoEdit)
                            {
                                if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                {
                                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 14, 00, 0);
                                    endDate = startDate.AddHours(hourFromMinWorkHoursEdit);
                                }
                                else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                {
                                    startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 09, 00, 0);
                                    endDate = startDate.AddHours(hourFromMinWorkHoursEdit);
                                }
                            }
                            else
                            {
                                var dtBreaks = _logic.DbMethods.getSchedulesBreaks(idScheduleAuxEdit);
                                if (dtBreaks != null)
                                {
                                    // Unlike the insert path, the edit path always uses the first
                                    // break row, whatever its breakType.
                                    if (dtBreaks.Rows.Count > 0)
                                    {
                                        DateTime SchedBreakEntryHour = default(DateTime);
                                        DateTime SchedBreakExitHour = default(DateTime);
                                        SchedBreakEntryHour = Convert.ToDateTime(dtBreaks.Rows[0]["entryHour"]);
                                        SchedBreakExitHour = Convert.ToDateTime(dtBreaks.Rows[0]["exitHour"]);
                                        if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                        {
                                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, SchedBreakEntryHour.Hour, SchedBreakEntryHour.Minute, SchedBreakEntryHour.Second);
                                            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, exitHourEdit.Hour, exitHourEdit.Minute, exitHourEdit.Second);
                                        }
                                        else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                        {
                                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, entryHourEdit.Hour, entryHourEdit.Minute, entryHourEdit.Second);
                                            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, SchedBreakExitHour.Hour, SchedBreakExitHour.Minute, SchedBreakExitHour.Second);
                                        }
                                    }
                                    else
                                    {
                                        // não tem pausas, então normal
                                        if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Inicio
                                        {
                                            // Same no-break formula as the insert path: "Inicio"
                                            // ends at exit and starts the halved hours earlier,
                                            // and "Fim" starts at entry. Hours outside 0 to 23
                                            // throw, and the method ends in -8.
                                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, exitHourEdit.Hour - hourFromMinWorkHoursEdit, exitHourEdit.Minute, exitHourEdit.Second);
                                            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, exitHourEdit.Hour, exitHourEdit.Minute, exitHourEdit.Second);
                                        }
                                        else if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Fim
                                        {
                                            startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, entryHourEdit.Hour, entryHourEdit.Minute, entryHourEdit.Second);
                                            endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, entryHourEdit.Hour + hourFromMinWorkHoursEdit, entryHourEdit.Minute, entryHourEdit.Second);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    bool validatedEdit = true;

                    if (_logic.EmployeeDetails.User.AdminApprovalBool == false)
                    {
                        validatedEdit = _logic.Core.CheckApprovedOrNot("vacations", idVacation, _logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, _logic.EmployeeDetails.User.AutomaticApproval, false);
                    }

                    // The edit replaces the whole range in one record, whereas inserts split full
                    // days into one record per day.
                    var resultVacEdit = _logic.DbMethods.updateVacations(idVacation, startDate, endDate, numbDays, comm, validatedEdit, idTypeVac);

                    _logic.Core.AddOrUpdateApprovals("vacations", idVacation, _logic.EmployeeDetails.Employee.IdEmployees.ToString(), idEmployee, validatedEdit, true);

                    _logic.Core.CheckTrackingRequests(idVacation, "vacations", idEmployee, validatedEdit, false, "");

                    if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                    {
                        // Only startDate's day is recalculated, even when the edited range spans
                        // more days.
                        _logic.Core.RecalcData(null, idEmployee, startDate, startDate);
                    }

                    // Approvals, tracking and recalculation have already run by the time a failed
                    // update is detected here.
                    if (resultVacEdit >= 0)
                    {
                        _logic.Core.RefreshVacationsResume(idEmployee, startDate.Year, "-1");
                    } else
                    {
                        result = -8;
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, including a missing summary row or bad schedule data, is logged
                // and reported as -8.
                Shared.Log.Error("EmployeesTreatmentVacations (updateAbsence) -", e);
                return -8;
            }
            return result;
        }

        /// <summary>
        /// Verifica se existe um intervalo com um período, de acordo com o startDate e o endDate
        /// </summary>
        private bool alreadyExists(DateTime startDate, DateTime endDate, string idEmp)
        {
            // Any exception is logged and treated as no overlap.
            try
            {
                // The query covers the whole range on each pass, so the loop only repeats
                // identical queries until the first hit. An equal start and end still query that day.
                while (startDate <= endDate) //For que percorre o intervalo recebido por argumentos
                {
                    var dataIntervals = _logic.DbMethods.getEmployeeVacationsByPeriod(idEmp, startDate, endDate);
                    // A null table counts as no match.
                    if (dataIntervals != null && dataIntervals.Rows.Count > 0)
                    {
                        return true;
                    }
                    startDate = startDate.AddDays(1); //Incremento de 1 dia
                }

            }
            catch (Exception e)
            {
                Shared.Log.Error("alreadyExists (alreadyExists) -", e);
            }
            return false;
        }

        /// <summary>
        /// Checks absences by stepping one day at a time while d is strictly before endDate.
        /// Exceptions are not caught here, so within SaveNewVacations they end in -8.
        /// </summary>
        private bool alreadyExistsAbsences(string idEmployee, DateTime startDate, DateTime endDate)
        {
            for (DateTime d = startDate; d < endDate; d = d.AddDays(1))
            {
                // Each query spans from d to the overall end, and the first non-empty result ends
                // the search.
                var dtAbsences = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, d, endDate, d, false, false, true);
                if (dtAbsences != null && dtAbsences.Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Gives half-day bounds for the two typed half days from the day's schedule, and the whole
        /// day otherwise. Both out values are assigned before any branch, so callers get a usable
        /// range even with no schedule or another type.
        /// </summary>
        private void GetHalfDayStarEndDate(out DateTime startDate, out DateTime endDate, string idTypeVac, string idEmployee, DateTime day)
        {
            startDate = day;
            // The default range runs from day to day plus 23:59, for example 00:00 to 23:59 when
            // day is at midnight.
            var aux = day.AddHours(23);
            aux = aux.AddMinutes(59);
            endDate = aux.AddSeconds(0);

            if (idTypeVac == "7e09f287-2864-4e59-9fe6-39569fce063f") //Conforme paginação (antigo Utente Ausente)
            {
                if (HasEmployeeSchedule(idEmployee, day, out DataTable currentSchedule, out _, out _))
                {
                    DateTime minWorkHour = Convert.ToDateTime(currentSchedule.Rows[0]["minWorkHours"]);
                    DateTime entryHour = Convert.ToDateTime(currentSchedule.Rows[0]["entryHour"]);
                    double hours = 0;
                    double minutes = 0;
                    // Hours and minutes of the minimum work time are halved separately as doubles.
                    // 09:00 gives 4.5 hours, so an 08:00 entry ends at 12:30; 08:30 gives 4 hours
                    // and 15 minutes.
                    if (minWorkHour.Hour > 0)
                    {
                        hours = minWorkHour.Hour / 2d;
                    }
                    if (minWorkHour.Minute > 0)
                    {
                        minutes = minWorkHour.Minute / 2d;
                    }
                    aux = entryHour.AddHours(hours);
                    var addedMinutes = aux.AddMinutes(minutes);
                    startDate = new DateTime(day.Year, day.Month, day.Day, entryHour.Hour, entryHour.Minute, entryHour.Second);
                    // Date parts come from day and times from the schedule; the end's seconds are
                    // set to zero.
                    endDate = new DateTime(day.Year, day.Month, day.Day, addedMinutes.Hour, addedMinutes.Minute, 00);
                }
            }
            else if (idTypeVac == "578db406-e5c7-45ed-b918-f88c85667185") //Conforme paginação (antigo Utente Presente)
            {
                if (HasEmployeeSchedule(idEmployee, day, out DataTable currentSchedule, out _, out _))
                {
                    DateTime minWorkHour = Convert.ToDateTime(currentSchedule.Rows[0]["minWorkHours"]);
                    DateTime exitHour = Convert.ToDateTime(currentSchedule.Rows[0]["exitHour"]);
                    double hours = 0;
                    double minutes = 0;
                    if (minWorkHour.Hour > 0)
                    {
                        // Negated so the span counts back from exit. For example, exit 18:00 with
                        // a minimum of 08:30 gives 13:45 to 18:00.
                        hours = (minWorkHour.Hour / 2d) * -1;
                    }
                    if (minWorkHour.Minute > 0)
                    {
                        minutes = (minWorkHour.Minute / 2d) * -1;
                    }
                    aux = exitHour.AddHours(hours);
                    var addedMinutes = aux.AddMinutes(minutes);
                    startDate = new DateTime(day.Year, day.Month, day.Day, addedMinutes.Hour, addedMinutes.Minute, 00);
                    endDate = new DateTime(day.Year, day.Month, day.Day, exitHour.Hour, exitHour.Minute, exitHour.Second);
                }
            }
        }
    }
}
