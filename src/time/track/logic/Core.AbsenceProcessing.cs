/*
 * Turns a requested absence interval for one employee into stored per-day absence records, and
 * adds automatic clock movements with a randomised time. ProcessAbsencesToDB first checks the
 * interval against the chosen reason's duration limits. It then walks the range one day at a time,
 * using the work resume, the holiday check and a Schedules object to decide whether each day is
 * skipped or locked and which time window to store. That window is clamped to the schedule and its
 * fixed periods, capped at the daily working time and checked against the vacation balance. The
 * day is then saved through AddAbsence or UpdateAbsence and followed by contingent, recalculation,
 * approval and tracking-request calls. CheckAddMovementAutomaticInsOuts shifts a movement time by
 * a random offset and hands it to CheckMovementToAdd.
 */
using DataLayer;
using log4net;
using log4net.Core;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Linq;
using System.Web;
using time.track.logic.Dtos;
using time.track.utils.Enums;

namespace time.track.logic
{
    public partial class Core
    {
        #region Core.Context methods

        #region Absences
        /// <summary>
        /// Returns an ArrayList that mixes plain ints and AbsenceDto objects. A duration-limit
        /// failure returns a list holding only -2, -3, -4 or -5, before anything is read or written
        /// for any day. Inside the day loop, -6 (locked day) and 99 (insufficient vacation balance)
        /// are added and the loop moves on, so one call can return status codes and saved absences
        /// side by side. The out list collects only the ids of absences created or updated
        /// successfully.
        /// </summary>
        public ArrayList ProcessAbsencesToDB(Guid idEmployees, DateTime startDate, DateTime endDate, Guid idReasons, string justification, bool approved, bool insert, Guid idAbsences, bool diasSeguidos, string absenceJustificationPath, bool approvedBySuperior, bool isToApprove, out List<Guid> idAbsencesList, string idEmployeeToDoTheAction = "", string app = "")
        {
            // Assigned before any return because it is an out parameter, so callers always get a
            // list, possibly empty.
            idAbsencesList = new List<Guid>();

            // An empty actor defaults to the logged-in employee. The actor is compared with
            // idEmployees in the lock check and is passed on to the approval and tracking-request
            // calls.
            if (idEmployeeToDoTheAction == "")
            {
                idEmployeeToDoTheAction = _logic.EmployeeDetails.Employee.IdEmployees.ToString();
            }

            // A null, empty or single-space justification is replaced with a text holding the
            // current timestamp; the text differs between insert and edit.
            if (string.IsNullOrEmpty(justification) || justification == " ")
            {
                if (insert)
                    justification = "Criada em " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                else
                    justification = "Editada em " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            DateTime startDateAux = startDate;
            ArrayList ret = new ArrayList();

            // Set only when the interval covers different calendar dates and lasts more than 24
            // hours. For example, Mon 10:00 to Tue 09:00 is 23 hours and stays false, while Mon
            // 08:00 to Wed 17:00 sets it. When it is set, each day uses the schedule's full
            // entry-to-exit window, and no work-resume row is looked up.
            bool _intervaloSuperior = false;
            if (startDate.Date < endDate.Date)
            {
                TimeSpan diff = endDate - startDate;
                if (diff.TotalHours > 24)
                {
                    _intervaloSuperior = true;
                }
            }

            // If the reason id is not found, every setting keeps its default below: no duration
            // limits, no fixed-period adjustment and no vacation handling.
            var reasonsData = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.IdReasons == idReasons);
            bool ajusta = false;
            bool AddAbsencesForEveryWorkingDay = false;
            bool SeparateAbsencesForEveryWorkingDay = false;
            bool DiscountFromVacations = false;
            int minDuration = 0;
            int maxDuration = 0;
            int minDurationMinutes = 0;
            int maxDurationMinutes = 0;
            bool removeVacationDay = false;
            bool addAbsencesOnHolidaysIfHaveSchedule = false;
            string absenceCode = "";

            if (reasonsData != null)
            {
                ajusta = reasonsData.AdjustFixedPeriod == 1;
                SeparateAbsencesForEveryWorkingDay = reasonsData.SeparateFixedPeriod == 1;
                DiscountFromVacations = reasonsData.DiscountFromVacations == 1;
                minDuration = reasonsData.MinDuration;
                maxDuration = reasonsData.MaxDuration;
                minDurationMinutes = reasonsData.MinDurationMinutes;
                maxDurationMinutes = reasonsData.MaxDurationMinutes;
                removeVacationDay = reasonsData.DeleteVacationDay;
                addAbsencesOnHolidaysIfHaveSchedule = reasonsData.AddAbsencesOnHolidaysIfHaveSchedule;
                absenceCode = reasonsData.Code;
            }

            // The limit is in days and compared with TotalDays, so fractions count. With a minimum
            // of 2, Mon 09:00 to Tue 17:00 is about 1.33 days and returns -2.
            if (minDuration > 0)
            {
                TimeSpan diff = endDate - startDate;
                if (diff.TotalDays < minDuration)
                {
                    ret.Add(-2);
                    return ret;
                }
            }

            // The maximum is also in days. With a maximum of 3, Mon 09:00 to Fri 09:00 is 4 days
            // and returns -3.
            if (maxDuration > 0)
            {
                TimeSpan diff = endDate - startDate;
                if (diff.TotalDays > maxDuration)
                {
                    ret.Add(-3);
                    return ret;
                }
            }

            // The minute limits are checked on the same raw start-to-end span. The span is not
            // reduced to scheduled hours at this point.
            if (minDurationMinutes > 0)
            {
                TimeSpan diff = endDate - startDate;
                if (diff.TotalMinutes < minDurationMinutes)
                {
                    ret.Add(-4);
                    return ret;
                }
            }

            // With a maximum of 240 minutes, 09:00 to 14:00 (300 minutes) returns -5.
            if (maxDurationMinutes > 0)
            {
                TimeSpan diff = endDate - startDate;
                if (diff.TotalMinutes > maxDurationMinutes)
                {
                    ret.Add(-5);
                    return ret;
                }
            }        

            //verificar se tem o  horario preenchido e entao fazer a cena
            DataTable wkResume = _logic.DbMethods.GetWorkResume(startDate.Date.AddDays(-1), endDate.Date.AddDays(2).AddSeconds(-1), idEmployees.ToString(), "", false, false, false, false, false, false);
            // The work resume above runs from the day before startDate to 23:59:59 of the day
            // after endDate, so rows for night shifts at either edge are present. The employee
            // name is taken from its first row. If there are no rows or the name is empty, it is
            // read from the employee table instead.
            var employeeName = wkResume != null && wkResume.Rows.Count > 0 ? wkResume.Rows[0]["emplName"].ToString() : "";
            if (string.IsNullOrEmpty(employeeName))
            {
                DataTable dt = _logic.DbMethods.getEmployee(idEmployees.ToString(), false);
                if (dt != null && dt.Rows.Count > 0)
                {
                    employeeName = dt.Rows[0]["name"].ToString();
                }

            }

            // Each pass adds exactly one day to startDateAux, which keeps startDate's time of day.
            // A calendar date is therefore visited only while that time on that date is not after
            // endDate. With a 14:00 start and a 10:00 end two days later, the cursor visits the
            // first two dates only.
            while (startDateAux <= endDate)
            {
                DateTime dateBeggining = startDateAux;
                DataRow[] daySelected = null;
                // A work-resume row is matched only for intervals of 24 hours or less. A single
                // date running from hour 0 to hour 23 is treated as a whole day and gets no row,
                // so the cursor itself is used as the day.
                if (wkResume != null && wkResume.Rows.Count > 0 && !_intervaloSuperior)
                    if (!(startDate.Date == endDate.Date && startDate.Hour == 0 && endDate.Hour == 23))
                    {
                        // The filter keeps the resume row whose startOfDay..endOfDay window
                        // contains the cursor time.
                        daySelected = wkResume.Select(String.Format("'{0}' >= startOfDay AND '{0}' <= endOfDay ", startDateAux));
                    }

                // This runs before the schedule, holiday and lock checks, so a vacation can be
                // removed on a day that is skipped further down. Only the first vacation row for
                // the calendar day is considered.
                if (removeVacationDay)
                {
                    DateTime dateFrom = new DateTime(startDateAux.Year, startDateAux.Month, startDateAux.Day, 0, 0, 0);
                    DateTime dateTo = new DateTime(startDateAux.Year, startDateAux.Month, startDateAux.Day, 23, 59, 59);
                    DataTable vacations = _logic.DbMethods.getEmployeeVacationsByPeriod(idEmployees.ToString(), dateFrom, dateTo);
                    if (vacations != null && vacations.Rows.Count > 0)
                    {
                        string idVacationsToDelete = vacations.Rows[0]["idVacations"].ToString();
                        double numberDays = SharedUtils.GetDouble(vacations.Rows[0]["numberDays"], 0.0);
                        // Only entries of at least one day are deleted, so an entry of 0.5 days is
                        // kept. After a successful delete, the year's used count is lowered by
                        // numberDays while total, older, code and notes are written back
                        // unchanged.
                        if (numberDays >= 1)
                        {
                            int response = _logic.DbMethods.delEmployeeVacations(idEmployees.ToString(), idVacationsToDelete);
                            DataTable resume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees.ToString(), startDateAux.Year);
                            if (resume != null && resume.Rows.Count > 0 && response != -1)
                            {
                                _logic.DbMethods.UpdateVacationsResume(resume.Rows[0]["idVacationsResume"].ToString(), idEmployees.ToString(), startDateAux.Year, SharedUtils.GetDouble(resume.Rows[0]["total"], 0.0), SharedUtils.GetDouble(resume.Rows[0]["used"], 0.0) - numberDays, SharedUtils.GetDouble(resume.Rows[0]["older"], 0.0), resume.Rows[0]["code"].ToString(), resume.Rows[0]["notes"].ToString());
                            }
                        }
                    }
                }

                // With a matched row, the day the absence belongs to comes from the row's date
                // column and may differ from the cursor's calendar date. Without one, the cursor
                // is used.
                if (daySelected != null && daySelected.Length > 0)
                    dateBeggining = Convert.ToDateTime(daySelected[0]["date"].ToString());

                bool dayIsHoliday = GetHolidayFromWorkResume(daySelected != null && daySelected.Length != 0 ? daySelected[0] : null, dateBeggining.Date, idEmployees.ToString());

                Schedules empSchedule = new Schedules(_logic, idEmployees.ToString(), dateBeggining, true, true, false, false);

                // Unless the diasSeguidos flag is set, a holiday on which the employee has a
                // schedule is skipped, except when the reason allows absences on such holidays.
                if (!diasSeguidos && empSchedule.SchedulesDto.EmployeeHasSchedule && dayIsHoliday && !addAbsencesOnHolidaysIfHaveSchedule)
                {
                    startDateAux = startDateAux.AddDays(1);
                    continue;
                }

                // Unless the diasSeguidos flag is set, a day without a schedule is skipped. With
                // the flag set, such a day goes to the no-schedule branch further down.
                if (!diasSeguidos && !empSchedule.SchedulesDto.EmployeeHasSchedule)
                {
                    startDateAux = startDateAux.AddDays(1);
                    continue;
                }

                // A general lock on the day always blocks it. The lock for employees only blocks
                // it when the employee is acting on their own record. A blocked day adds -6 and
                // processing continues with the next day.
                if (_logic.DbMethods.CheckIfDayIsLocked(idEmployees.ToString(), dateBeggining) || (idEmployees.ToString() == idEmployeeToDoTheAction && _logic.DbMethods.CheckIfDayIsLockedToEmployees(idEmployees.ToString(), dateBeggining)))
                {
                    ret.Add(-6);
                    startDateAux = startDateAux.AddDays(1);
                    continue;
                }

                #region Horario
                if (empSchedule.SchedulesDto.EmployeeHasSchedule == true)
                {
                    // For a week schedule with a zero daily minimum, each weekday that is not a
                    // holiday gets a fifth of the weekly minimum. For example, 2400 weekly minutes
                    // is 40 hours, so 8 hours are added and the daily cap becomes 08:00.
                    DateTime _employeeMinWorkHours = empSchedule.SchedulesDto.MinWorkHours;
                    if (empSchedule.SchedulesDto.WeekSchedule == true
                        && _employeeMinWorkHours.Hour == 0
                        && _employeeMinWorkHours.Minute == 0
                        && _employeeMinWorkHours.Second == 0
                        && dateBeggining.DayOfWeek != DayOfWeek.Saturday
                        && dateBeggining.DayOfWeek != DayOfWeek.Sunday
                        && dayIsHoliday == false)
                    {
                        // Calcular o tempo para os semanais
                        TimeSpan totalMinutesMinWeekWorkHours = TimeSpan.FromMinutes(empSchedule.SchedulesDto.MinutesMinWeekWorkHours);
                        double _minWorkHours_Hours_to_Add = totalMinutesMinWeekWorkHours.TotalHours / 5;
                        _employeeMinWorkHours = _employeeMinWorkHours.AddHours(_minWorkHours_Hours_to_Add);
                    }
                    // The day's break length is read from the time part of the row's breakHours
                    // value. It stays zero when there is no matched row, and it is passed to every
                    // CalculateAbsenceTime call for the day.
                    TimeSpan totalBreakHoursDay = new TimeSpan(0, 0, 0, 0);
                    if (daySelected != null && daySelected.Length > 0)
                    {
                        DateTime breakHours = Convert.ToDateTime(daySelected[0]["breakHours"]);
                        totalBreakHoursDay = new TimeSpan(breakHours.Hour, breakHours.Minute, breakHours.Second);
                    }
                    DateTime finalStartDate;
                    DateTime finalEndDate;
                    // For multi-day intervals, the stored window is the schedule's own
                    // entry-to-exit window. Otherwise the requested start and end are each clamped
                    // into that window. With entry 09:00 and exit 18:00, a request of 07:00 to
                    // 12:00 becomes 09:00 to 12:00, and 19:00 to 20:00 collapses to 18:00 to
                    // 18:00.
                    if (_intervaloSuperior == true)
                    {
                        finalStartDate = empSchedule.SchedulesDto.EntryHourDate;
                        finalEndDate = empSchedule.SchedulesDto.ExitHourDate;
                    }
                    else
                    {
                        finalStartDate = startDate;
                        finalEndDate = endDate;

                        if (finalStartDate < empSchedule.SchedulesDto.EntryHourDate)
                            finalStartDate = empSchedule.SchedulesDto.EntryHourDate;
                        if (finalStartDate > empSchedule.SchedulesDto.ExitHourDate)
                            finalStartDate = empSchedule.SchedulesDto.ExitHourDate;

                        if (finalEndDate < empSchedule.SchedulesDto.EntryHourDate)
                            finalEndDate = empSchedule.SchedulesDto.EntryHourDate;
                        if (finalEndDate > empSchedule.SchedulesDto.ExitHourDate)
                            finalEndDate = empSchedule.SchedulesDto.ExitHourDate;
                    }
                    // Adjustment to fixed periods applies only when the reason enables it. It
                    // narrows the window to the schedule's first and/or second fixed block,
                    // depending on which ones exist.
                    if (ajusta == true)
                    {
                        if (empSchedule.SchedulesDto.Fixed1 && empSchedule.SchedulesDto.Fixed2)
                        {
                            // Creates a separate absence for each fixed block that overlaps the
                            // window. The day then ends here with continue, so the daily cap,
                            // vacation balance check, isento/week adjustment, approvals and
                            // tracking requests below are not reached. In this branch AddAbsence
                            // is called whatever the insert flag is.
                            if (SeparateAbsencesForEveryWorkingDay == true)
                            {
                                DateTime auxStartDate = empSchedule.SchedulesDto.FixedStart1Date;
                                DateTime auxEndDate = empSchedule.SchedulesDto.FixedStop1Date;
                                if (auxStartDate < finalStartDate)
                                    auxStartDate = finalStartDate;
                                if (auxEndDate > finalEndDate)
                                    auxEndDate = finalEndDate;
                                // A block is written only if its overlap with the window has
                                // positive length. A block lying entirely outside the window
                                // produces nothing.
                                if (auxStartDate < auxEndDate)
                                {
                                    TimeSpan diffHoursFixed = CalculateAbsenceTime(empSchedule.SchedulesDto, dateBeggining, auxStartDate, auxEndDate, totalBreakHoursDay);
                                    AbsenceDto addAbsenceResp = AddAbsence(idEmployees, idReasons, dateBeggining, auxStartDate, auxEndDate, diffHoursFixed, justification, approved, false, "", approvedBySuperior, absenceJustificationPath);
                                    if (addAbsenceResp != null)
                                    {
                                        ret.Add(addAbsenceResp);
                                        idAbsencesList.Add(addAbsenceResp.IdAbsences);
                                        RecalcEmployeeContingentValues(idEmployees, dateBeggining, idReasons);
                                    }
                                }
                                auxStartDate = empSchedule.SchedulesDto.FixedStart2Date;
                                auxEndDate = empSchedule.SchedulesDto.FixedStop2Date;
                                if (auxStartDate < finalStartDate)
                                    auxStartDate = finalStartDate;
                                if (auxEndDate > finalEndDate)
                                    auxEndDate = finalEndDate;
                                if (auxStartDate < auxEndDate)
                                {
                                    // The audit texts are built in four languages from the same
                                    // resource key with the reason code, block times and employee
                                    // name. They are built only for the second block.
                                    var textPT = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "PT"), $"({absenceCode}) " + Utils.DateTimeToString(auxStartDate), Utils.DateTimeToString(auxEndDate), employeeName);
                                    var textEN = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "EN"), $"({absenceCode}) " + Utils.DateTimeToString(auxStartDate), Utils.DateTimeToString(auxEndDate), employeeName);
                                    var textFR = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "FR"), $"({absenceCode}) " + Utils.DateTimeToString(auxStartDate), Utils.DateTimeToString(auxEndDate), employeeName);
                                    var textES = string.Format(Shared.Rm_GetString("AbsenceFromToForEmployee", "ES"), $"({absenceCode}) " + Utils.DateTimeToString(auxStartDate), Utils.DateTimeToString(auxEndDate), employeeName);


                                    TimeSpan diffHoursFixed = CalculateAbsenceTime(empSchedule.SchedulesDto, dateBeggining, auxStartDate, auxEndDate, totalBreakHoursDay);

                                    addSystemAudit("4a6e396f-1d89-4f5d-b315-097aa408b855", textPT, textEN, textFR, textES, _logic.EmployeeDetails.User.IdUsers.ToString(), app == "" ? "APP" : app);

                                    AbsenceDto addAbsenceResp = AddAbsence(idEmployees, idReasons, dateBeggining, auxStartDate, auxEndDate, diffHoursFixed, justification, approved, false, "", approvedBySuperior, absenceJustificationPath);
                                    if (addAbsenceResp != null)
                                    {
                                        ret.Add(addAbsenceResp);
                                        idAbsencesList.Add(addAbsenceResp.IdAbsences);
                                        RecalcEmployeeContingentValues(idEmployees, dateBeggining, idReasons);
                                    }
                                }

                                if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                                {
                                    RecalcData(null, string.Empty, dateBeggining, dateBeggining, false, null, new List<Guid>() { idEmployees });
                                }

                                startDateAux = startDateAux.AddDays(1);
                                continue;
                            }
                            else
                            {
                                // Without splitting, the window is clamped to run from the first
                                // block's start to the second block's end. An endpoint that lands
                                // in the gap between the blocks is moved to the nearest block edge
                                // on the inner side. With blocks 09:00-13:00 and 14:00-18:00, a
                                // start of 13:30 becomes 14:00, and an end of 13:30 becomes 13:00.
                                if (finalStartDate < empSchedule.SchedulesDto.FixedStart1Date)
                                    finalStartDate = empSchedule.SchedulesDto.FixedStart1Date;
                                if (finalEndDate > empSchedule.SchedulesDto.FixedStop2Date)
                                    finalEndDate = empSchedule.SchedulesDto.FixedStop2Date;

                                if (finalStartDate > empSchedule.SchedulesDto.FixedStop1Date && finalStartDate < empSchedule.SchedulesDto.FixedStart2Date)
                                {
                                    finalStartDate = empSchedule.SchedulesDto.FixedStart2Date;
                                }

                                if (finalEndDate < empSchedule.SchedulesDto.FixedStart2Date && finalEndDate > empSchedule.SchedulesDto.FixedStop1Date)
                                {
                                    finalEndDate = empSchedule.SchedulesDto.FixedStop1Date;
                                }
                            }
                        }
                        else
                        {
                            // With only one fixed block defined, the window is clamped to that
                            // block. If neither block exists, the window is left unchanged.
                            if (empSchedule.SchedulesDto.Fixed1)
                            {
                                if (finalStartDate < empSchedule.SchedulesDto.FixedStart1Date)
                                    finalStartDate = empSchedule.SchedulesDto.FixedStart1Date;
                                if (finalEndDate > empSchedule.SchedulesDto.FixedStop1Date)
                                    finalEndDate = empSchedule.SchedulesDto.FixedStop1Date;
                            }
                            else
                            {
                                if (empSchedule.SchedulesDto.Fixed2)
                                {
                                    if (finalStartDate < empSchedule.SchedulesDto.FixedStart2Date)
                                        finalStartDate = empSchedule.SchedulesDto.FixedStart2Date;
                                    if (finalEndDate > empSchedule.SchedulesDto.FixedStop2Date)
                                        finalEndDate = empSchedule.SchedulesDto.FixedStop2Date;
                                }
                            }
                        }
                    }

                    // The duration is worked out by CalculateAbsenceTime from the schedule, the
                    // day, the clamped window and the break length. It is not simply end minus
                    // start.
                    TimeSpan diffHours = CalculateAbsenceTime(empSchedule.SchedulesDto, dateBeggining, finalStartDate, finalEndDate, totalBreakHoursDay);

                    // The cap is the daily minimum working time plus any whole days already in the
                    // duration. With an 08:00 minimum, 9 hours is cut to 8 hours, while 1 day 3
                    // hours stays under the cap of 1 day 8 hours.
                    TimeSpan totalWorkHour = new TimeSpan(_employeeMinWorkHours.Hour, _employeeMinWorkHours.Minute, _employeeMinWorkHours.Second);
                    totalWorkHour = totalWorkHour.Add(TimeSpan.FromDays(diffHours.Days));
                    if (diffHours > totalWorkHour)
                        diffHours = totalWorkHour;

                    #region Novo campo - Proteger de gravar se ficar negativo

                    // The balance is read for startDate's year, not the cursor's year. If no
                    // resume row exists, it is calculated and read again. Carried-over days count
                    // only when olderApproved is true, and balance = total + older - used.
                    if (DiscountFromVacations == true)
                    {
                        DataTable contingentResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees.ToString(), startDate.Year);
                        if (contingentResume.Rows.Count < 1)
                        {
                            _logic.Core.CalcVacationsResume(idEmployees.ToString(), startDate.Year);
                            contingentResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployees.ToString(), startDate.Year);
                        }

                        double total = SharedUtils.GetDouble(contingentResume.Rows[0]["total"], 0);
                        double older = SharedUtils.GetDouble(contingentResume.Rows[0]["older"], 0);
                        if (Convert.ToBoolean(contingentResume.Rows[0]["olderApproved"]) == false)
                            older = 0;
                        double used = SharedUtils.GetDouble(contingentResume.Rows[0]["used"], 0);
                        double balance = (total + older) - used;

                        // A duration of a whole day or more, or of more than half the daily cap,
                        // needs a balance of at least 1. A shorter one needs a balance above 0.
                        // For example, with total 22, unapproved older 3 and used 21.5, the
                        // balance is 0.5: a 6-hour absence on an 8-hour day adds 99 and is
                        // skipped, while a 3-hour one passes.
                        if (diffHours.Days > 0 || diffHours.TotalHours > totalWorkHour.TotalHours / 2)
                        {
                            if (balance < 1)
                            {
                                ret.Add(99);
                                startDateAux = startDateAux.AddDays(1);
                                continue;
                            }
                        }
                        else
                        {
                            if (balance <= 0)
                            {
                                ret.Add(99);
                                startDateAux = startDateAux.AddDays(1);
                                continue;
                            }
                        }
                    }

                    #endregion Novo campo - Proteger de gravar se ficar negativo

                    // For isento or week schedules, the window is rebuilt so its length equals the
                    // capped duration. It is anchored at the end when StartPreviousDay is set,
                    // otherwise at the start. For example, a 09:00 start with 8 hours becomes
                    // 09:00 to 17:00. Only the hours, minutes and seconds of the duration are
                    // used; its Days part is ignored here.
                    if (empSchedule.SchedulesDto.Isento == true || empSchedule.SchedulesDto.WeekSchedule == true)
                    {
                        if (empSchedule.SchedulesDto.StartPreviousDay == true)
                        {
                            finalStartDate = finalEndDate.AddHours(-diffHours.Hours).AddMinutes(-diffHours.Minutes).AddSeconds(-diffHours.Seconds);
                        }
                        else
                        {
                            finalEndDate = finalStartDate.AddHours(diffHours.Hours).AddMinutes(diffHours.Minutes).AddSeconds(diffHours.Seconds);
                        }
                    }

                    if (insert == true)
                    {
                        // On insert, idAbsences is replaced by the new record's id, so the
                        // approval and tracking-request calls below refer to the absence just
                        // created.
                        AbsenceDto addAbsenceResp = AddAbsence(idEmployees, idReasons, dateBeggining, finalStartDate, finalEndDate, diffHours, justification, approved, false, "", approvedBySuperior, absenceJustificationPath);
                        if (addAbsenceResp != null)
                        {
                            ret.Add(addAbsenceResp);
                            idAbsences = addAbsenceResp.IdAbsences;
                            idAbsencesList.Add(addAbsenceResp.IdAbsences);
                            RecalcEmployeeContingentValues(idEmployees, dateBeggining, idReasons);
                        }

                        if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                        {
                            RecalcData(null, idEmployees.ToString(), dateBeggining, dateBeggining, false);
                        }
                    }
                    else
                    {
                        // On update, the passed idAbsences is updated with this day's values, and
                        // that id is reused on every day the loop reaches.
                        AbsenceDto updateAbsenceResp = UpdateAbsence(idAbsences, idEmployees, idReasons, dateBeggining, finalStartDate, finalEndDate, diffHours, justification, approved, false, "", approvedBySuperior, absenceJustificationPath);
                        if (updateAbsenceResp != null)
                        {
                            ret.Add(updateAbsenceResp);
                            RecalcEmployeeContingentValues(idEmployees, dateBeggining, idReasons);
                            if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                            {
                                RecalcData(null, idEmployees.ToString(), dateBeggining, dateBeggining, false);
                            }
                        }
                    }

                    // Runs for every scheduled day that reaches this point, whether or not the
                    // save returned a record. It uses whatever idAbsences holds at that moment.
                    AddOrUpdateApprovals("absences", idAbsences.ToString(), idEmployeeToDoTheAction, idEmployees.ToString(), approved, isToApprove);
                    CheckTrackingRequests(idAbsences.ToString(), "absences", idEmployees.ToString(), approved, false, idEmployeeToDoTheAction);
                }
                #endregion Horario
                else
                {
                    if (diasSeguidos == true)
                    {
                        // A day without a schedule is stored as a zero-length absence at a single
                        // instant. The default is noon, and the earliest allowed instant starts at
                        // midnight of the day.
                        DateTime diaEscolhidoSched = new DateTime(dateBeggining.Year, dateBeggining.Month, dateBeggining.Day, 12, 0, 0);
                        DateTime diaInicialSched = new DateTime(dateBeggining.Year, dateBeggining.Month, dateBeggining.Day, 0, 0, 0);

                        // The schedule of the previous day is checked first, then the day before
                        // that. The matched schedule's hourToChangeDay and startPreviousDay values
                        // set when this day begins. In both branches, the change moment is built
                        // on the previous calendar day.
                        if (HasEmployeeSchedule(idEmployees.ToString(), dateBeggining.AddDays(-1), out DataTable contagemDia, out bool alternate, out bool isflexibleAfter))
                        {
                            DateTime hourToChange = Convert.ToDateTime(contagemDia.Rows[0]["hourToChangeDay"]);
                            bool hourChange = Convert.ToBoolean(contagemDia.Rows[0]["startPreviousDay"]);
                            DateTime previousDayHourToChange = new DateTime(dateBeggining.AddDays(-1).Year, dateBeggining.AddDays(-1).Month, dateBeggining.AddDays(-1).Day, 0, 0, 0);
                            previousDayHourToChange = previousDayHourToChange.AddHours(hourToChange.Hour);
                            previousDayHourToChange = previousDayHourToChange.AddMinutes(hourToChange.Minute);
                            if (hourChange)
                            {
                                //se a troca de dia for depois das 12 (troca de horario no dia anterior)
                                //o dia inicial é sempre o dia anterior a troca de hora + 1 seg
                                previousDayHourToChange = previousDayHourToChange.AddDays(-1);
                            }
                            // With a 06:00 change and no startPreviousDay on a Tuesday, the change
                            // moment is Mon 06:00 and this value is Tue 05:59:59. Midnight is
                            // earlier, so the earliest instant becomes Tue 06:00.
                            DateTime hourToChangeToCompare = previousDayHourToChange.AddDays(1).AddSeconds(-1);
                            //se o dia escolhido pelo user for depois das 12 toma esse como dia inicial
                            //caso contrario toma o dia do registo
                            if (diaInicialSched < hourToChangeToCompare)
                            {
                                diaInicialSched = hourToChangeToCompare.AddSeconds(1);
                            }
                        }
                        else if (HasEmployeeSchedule(idEmployees.ToString(), dateBeggining.AddDays(-2), out DataTable _contagemDia, out bool IsAlternate2, out bool _isflexibleAfter))
                        {
                            DateTime hourToChange = Convert.ToDateTime(_contagemDia.Rows[0]["hourToChangeDay"]);
                            bool hourChange = Convert.ToBoolean(_contagemDia.Rows[0]["startPreviousDay"]);
                            DateTime previousDayHourToChange = new DateTime(dateBeggining.AddDays(-1).Year, dateBeggining.AddDays(-1).Month, dateBeggining.AddDays(-1).Day, 0, 0, 0);
                            previousDayHourToChange = previousDayHourToChange.AddHours(hourToChange.Hour);
                            previousDayHourToChange = previousDayHourToChange.AddMinutes(hourToChange.Minute);
                            if (hourChange)
                            {
                                //se a troca de dia for depois das 12 (troca de horario no dia anterior)
                                //o dia inicial é sempre o dia anterior a troca de hora + 1 seg
                                previousDayHourToChange = previousDayHourToChange.AddDays(-1);
                            }
                            // Same calculation as the first branch. For example, with
                            // startPreviousDay set and a 22:00 change, the moment moves from Mon
                            // 22:00 to Sun 22:00, this value is Mon 21:59:59, and midnight Tuesday
                            // stays as the earliest instant.
                            DateTime hourToChangeToCompare = previousDayHourToChange.AddDays(1).AddSeconds(-1);
                            //se o dia escolhido pelo user for depois das 12 toma esse como dia inicial
                            //caso contrario toma o dia do registo
                            if (diaInicialSched < hourToChangeToCompare)
                            {
                                diaInicialSched = hourToChangeToCompare.AddSeconds(1);
                            }
                        }
                        // Noon is raised to the earliest instant when that instant is later. With
                        // a 14:00 change, the absence is stored at 14:00.
                        if (diaEscolhidoSched < diaInicialSched)
                        {
                            diaEscolhidoSched = diaInicialSched;
                        }
                        else if (diaEscolhidoSched > diaInicialSched.AddDays(1))
                        {
                            //nao deixar passar com 2 dias de dif
                            diaEscolhidoSched = diaInicialSched;
                        }

                        if (insert == true)
                        {
                            // Start and end are the same instant and the duration is an empty
                            // TimeSpan.
                            AbsenceDto addAbsenceResp = AddAbsence(idEmployees, idReasons, dateBeggining, diaEscolhidoSched, diaEscolhidoSched, new TimeSpan(), justification, approved, false, "", approvedBySuperior, absenceJustificationPath);
                            if (addAbsenceResp != null)
                            {
                                idAbsences = addAbsenceResp.IdAbsences;
                                ret.Add(addAbsenceResp);
                                idAbsencesList.Add(addAbsenceResp.IdAbsences);
                                RecalcEmployeeContingentValues(idEmployees, dateBeggining, idReasons);
                            }

                            if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                            {
                                RecalcData(null, idEmployees.ToString(), dateBeggining, dateBeggining, false);
                            }
                        }
                        else
                        {
                            AbsenceDto updateAbsenceResp = UpdateAbsence(idAbsences, idEmployees, idReasons, dateBeggining, diaEscolhidoSched, diaEscolhidoSched, new TimeSpan(), justification, approved, false, "", approvedBySuperior, absenceJustificationPath);
                            if (updateAbsenceResp != null)
                            {
                                ret.Add(updateAbsenceResp);
                                RecalcEmployeeContingentValues(idEmployees, dateBeggining, idReasons);
                                if (_logic.Parameters.ParametersDto.AutomaticRecalcData)
                                {
                                    RecalcData(null, idEmployees.ToString(), dateBeggining, dateBeggining, false);
                                }
                            }
                        }

                        // The approval and tracking-request calls run on this path too, with the
                        // id from the insert or the passed id on update.
                        AddOrUpdateApprovals("absences", idAbsences.ToString(), idEmployeeToDoTheAction, idEmployees.ToString(), approved, isToApprove);
                        CheckTrackingRequests(idAbsences.ToString(), "absences", idEmployees.ToString(), approved, false, idEmployeeToDoTheAction);
                    }
                    else
                    {
                        time.track.utils.Shared.Log.Debug($"Does not have schedule and not diasSeguidos");
                    }
                }
                // Every path that does not continue earlier advances the cursor here. The earlier
                // skip paths advance it themselves before continue.
                startDateAux = startDateAux.AddDays(1);
            }
            // After all days are processed, the vacations resume is refreshed once for startDate's
            // year. This does not happen on the early duration-limit returns.
            RefreshVacationsResume(idEmployees.ToString(), startDate.Year, "-1");
            return ret;
        }

        #endregion Absences

        #region Movements

        /// <summary>
        /// Adds one automatic movement of the given type at dateMove, optionally shifted by a
        /// random offset. With checkType set, nothing is added if a movement of the same type
        /// already exists between midnight and dateMove that day.
        /// </summary>
        public void CheckAddMovementAutomaticInsOuts(Guid idEmployees, DateTime dateMove, DateTime randomTime, Guid idMovimentsType, bool negative, bool checkType = false)
        {
            if (checkType)
            {
                var movs = _logic.Database.GetMovementListDto(new List<Guid>() { idEmployees }, dateMove.Date, dateMove, true);
                if (movs != null)
                {
                    var movsType = movs.Where(x => x.MovimentType == idMovimentsType);
                    if (movsType != null && movsType.Count() > 0)
                        return;
                }
            }

            // randomTime is used only for its time of day, which sets the largest shift. For
            // example, 00:10 allows a shift of 0 to 600 seconds, added or subtracted depending on
            // negative. A time of day of 00:00 leaves dateMove unchanged.
            if (randomTime.TimeOfDay.TotalMinutes > 0)
            {
                int addSeconds;
                if (!negative)
                    addSeconds = Utils.RandomInt(0, (int)randomTime.TimeOfDay.TotalSeconds);
                else
                    addSeconds = -Utils.RandomInt(0, (int)randomTime.TimeOfDay.TotalSeconds);

                dateMove = dateMove.AddSeconds(addSeconds);
            }

            // The movement is always recorded as coming from the admin app, with the logged-in
            // user as author and a fixed automatic-marking text.
            CheckMovementToAdd(idEmployees, MovementSource.FromAdminApp, dateMove, idMovimentsType, null, "", false, true, "Marcação Automática", _logic.EmployeeDetails.User.IdUsers, "0", 1);
        }
        #endregion Movements
        #endregion Core.Context methods
    }
}
