/*
 * Records and classifies attendance movements for employees. Task movements are paired into start
 * and stop records by work code. Each write goes through AddMovement, which rejects duplicates,
 * may book an absence for gaps around work-code movements, and works out from the device and the
 * day's other movements whether the record counts for time, for access or both. It also flags
 * records that fall outside the schedule's window, and it returns the new id, or "-1" on a
 * duplicate or an exception. CheckIfTaskAsEmployee, ProcessTimeMovementsClassifiedWithWorkCode and
 * ProcessTaskMovement are entry points that choose a movement type and then call AddMovement or
 * UpdateMovement. IgnoreMinInterval and IsDuplicatedMoviment are filters that look up neighbouring
 * or identical movements in the database.
 */
using DataLayer;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using time.track.logic.Dtos;
using static time.track.utils.Shared;
using static time.track.logic.Enums;
using Newtonsoft.Json;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Treats a badge read whose enroll number matches a task code as a task assignment for the
        /// employee who clocked just before it. It returns true only when that earlier movement's
        /// work code was updated; every other path logs a warning and returns false.
        /// </summary>
        private bool CheckIfTaskAsEmployee(string enrollNumber, DateTime movementDate)
        {
            // When the parameter is off, nothing is looked up and the method goes straight to the
            // warning and false.
            if (_logic.Parameters.ParametersDto.TasksAreExportedAsEmployees)
            {
                // A non-empty result means the enroll number is a task code rather than an
                // employee.
                DataTable employeeDT = _logic.DbMethods.getTaskManagementByCode(enrollNumber);
                if (employeeDT != null && employeeDT.Rows.Count > 0)
                {
                    // Looks back ToleranceForAssigningTasksToEmployees seconds from the task read.
                    // With a tolerance of 30 and a read at 10:00:30, employee movements between
                    // 10:00:00 and 10:00:30 are searched, and only the first row returned is used.
                    DataTable ovjDt = _logic.DbMethods.GetLastMovimentsExclusiveOfTaskdevices(1,
                        movementDate.AddSeconds(-_logic.Parameters.ParametersDto.ToleranceForAssigningTasksToEmployees), movementDate);
                    if (ovjDt != null && ovjDt.Rows.Count > 0)
                    {
                        // A negative result from the update counts as failure, so the method falls
                        // through to the warning instead of passing the row on.
                        if (_logic.DbMethods.updateMovimentWorkCode(ovjDt.Rows[0]["idMoviments"].ToString(), enrollNumber) >= 0)
                        {
                            // Hands the found row's device, date, number, employee id and name to
                            // NewMoviment, with the task's enroll number in place of the work
                            // code.
                            NewMoviment(ovjDt.Rows[0]["device"].ToString(), 0, Convert.ToDateTime(ovjDt.Rows[0]["date"]), Convert.ToInt32(ovjDt.Rows[0]["number"]),
                                0, false, enrollNumber, true, -1, ovjDt.Rows[0]["idEmployees"].ToString(), ovjDt.Rows[0]["name"].ToString(), null, null);
                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Moviment from employee " + ovjDt.Rows[0]["number"].ToString() + " updated to WorkCode " + enrollNumber + " on date " + ovjDt.Rows[0]["date"].ToString());
                            return true;
                        }
                    }
                }
            }
            // Log type 1 maps to a warning in AddLogInformation. The same message is written
            // whether the parameter was off, no task matched, no movement was in the tolerance
            // window, or the update failed.
            AddLogInformation("Error selecting employee id from database in enrollNumber: " + enrollNumber.ToString(), 1);
            return false;
        }

        /// <summary>
        /// Writes or updates a single movement whose direction comes only from the work code, then
        /// flags the stored row as manually classified. It returns true only when a usable movement
        /// id comes back.
        /// </summary>
        public bool ProcessTimeMovementsClassifiedWithWorkCode(string enrollNumber, string workCode, bool update, System.DateTime movementDate, string idEmployees, string nameEmployee, ScheduleDto schedule, string idDevice, int tnaEvent)
        {
            Log.Debug("Movement (entry/exit) classified with work code " + enrollNumber);
            string idMovement;
            // Only the exact strings "1", "3", "5", "7" and "9" select the 47dbbf47 type. Any
            // other value, including "0", "" or "11", falls to the 15fdeb65 type.
            if (workCode == "1" || workCode == "3" || workCode == "5" || workCode == "7" || workCode == "9")
            {
                // In update mode the existing movement at movementDate is changed, so idDevice,
                // tnaEvent and the work code are not passed on.
                if (update)
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "classified with task scheduleIN");
                    idMovement = UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, null);
                }
                else
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "classified with task scheduleIN");
                    // When AddMovement finds a duplicate or hits an exception it returns "-1",
                    // which makes the method return false below.
                    idMovement = AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " task classified: " + movementDate.ToString(), workCode, tnaEvent, null, "");
                }
            }
            else
            {
                if (update)
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "classified with task scheduleOUT");
                    idMovement = UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, null);
                }
                else
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "classified with task scheduleOUT");
                    idMovement = AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " task classified: " + movementDate.ToString(), workCode, tnaEvent, null, "");
                }
            }
            // The ids "-1", "" and "0" are the failure results of the two writers, so only a real
            // id is flagged as manually classified.
            if (idMovement != "-1" && idMovement != "" && idMovement != "0")
            {
                _logic.DbMethods.updateManualyClassified(idMovement);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Pairs task movements. The employee's last exterior-work movement decides whether this
        /// read opens a task, closes it, or switches from one task to another. Every path that
        /// completes returns true.
        /// </summary>
        public bool ProcessTaskMovement(string idEmployees, string workCode, DateTime movementDate, string idDevice, string nameEmployee, ScheduleDto schedule, int tnaEvent, bool update)
        {
            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "workCode: " + workCode);
            // The row's date, movimentType and workCode fields drive every branch below. Only row
            // 0 is read.
            DataTable dt = _logic.DbMethods.GetLastMovimentFromDateTimeExteriorWork(1, idEmployees, movementDate);
            if (dt.Rows.Count > 0)
            {
                DateTime dateforMove = Convert.ToDateTime(dt.Rows[0]["date"]);
                // A last movement outside the current schedule day is dropped when the new read
                // comes after the day's start. This way a task left open on an earlier day does
                // not pair with today's read.
                if (dateforMove < schedule.StartOfDay || dateforMove > schedule.EndOfDay)
                {
                    if (movementDate > schedule.StartOfDay)
                    {
                        // Clearing the rows, instead of returning early, sends the method into the
                        // no-previous-movement branch below.
                        dt.Rows.Clear();
                    }
                }
            }

            // With no previous movement, the read always opens a task of type 84d060d0.
            if (dt.Rows.Count == 0)
            {
                if (update)
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "updateMove(schedule.IdSchedules.ToString(), date, idEmployee, logic.Oids.oidMovimentsTypeTaskStart);");
                    UpdateMovement(movementDate, idEmployees, "84d060d0-e5a8-45f9-b867-5f3553d9418c", schedule, null);
                }
                else
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "workExteriorIN");
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "84d060d0-e5a8-45f9-b867-5f3553d9418c", idDevice, string.Empty, "Employee -" + nameEmployee + " Work exterior IN on date: " + movementDate.ToString(), workCode, tnaEvent, null, "");
                }
                return true;
            }
            // The type and work code of the last movement decide between toggling the same task
            // and switching to a new one.
            string movType = dt.Rows[0]["movimentType"].ToString();
            string workCodeLastMov = dt.Rows[0]["workCode"].ToString();
            bool sameWorkCode = workCodeLastMov == workCode;
            // isStop is true when the last movement has either of the two listed types. Type
            // 84d060d0 is the one this method writes when it opens a task, so after an open task
            // isStop is true.
            bool isStop = movType == "9143b070-d77b-4109-9998-0f3fa0d3e3f6" || movType == "84d060d0-e5a8-45f9-b867-5f3553d9418c";
            // Same work code as the last movement: the task is toggled. After an 84d060d0 movement
            // this writes 414bd01e (logged as OUT); after any other type it writes 84d060d0
            // (logged as IN).
            if (sameWorkCode)
            {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + (isStop ? "task stop" : "task start"));
                if (update)
                {
                    UpdateMovement(movementDate, idEmployees, isStop ? "414bd01e-d4f4-4873-a2f2-30b748b36440" : "84d060d0-e5a8-45f9-b867-5f3553d9418c", schedule, null); 
                }
                else
                {
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), isStop ? "414bd01e-d4f4-4873-a2f2-30b748b36440" : "84d060d0-e5a8-45f9-b867-5f3553d9418c", idDevice, string.Empty, "Employee - " + nameEmployee + " Work exterior " + (isStop ? "OUT" : "IN") + " on date: " + movementDate.ToString(), workCode, tnaEvent, null, "");
                }
                // A value of 0 or less disables the bounce filter.
                if (_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
                {
                    // When two or more work-code movements fall within the last TimeIgnoreTaskMovs
                    // minutes, every row in that window is flagged ignored, not only the newer
                    // one. With a value of 2, reads at 10:00:00 and 10:01:30 both get flagged.
                    DataTable dt2 = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, movementDate.AddMinutes(-_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs), movementDate);
                    if (dt2.Rows.Count > 1)
                    {
                        foreach (DataRow dr in dt2.Rows)
                        {
                            _logic.DbMethods.setMovimentIgnored(dr["idMoviments"].ToString(), true);
                        }
                    }
                }
                return true;
            }
            // Different work code after a task was opened: the old task is closed before the new
            // one is started.
            if (isStop)
            {
                // The closing record is stamped one second before the new read so that it sorts
                // ahead of the new start and the old task keeps its own interval.
                DateTime movDateOut = movementDate.AddSeconds(-1);
                // When simultaneous tasks are allowed, the old task stays open and only the new
                // start is written.
                if (!_logic.Parameters.ParametersDto.AllowMultipleTasksSimultaneously)
                {
                    // The close is always inserted, even in update mode, and it carries the
                    // previous work code so that it pairs with the open task.
                    AddMovement(movDateOut, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "414bd01e-d4f4-4873-a2f2-30b748b36440", idDevice, string.Empty, "Employee - " + nameEmployee + " Work exterior OUT on date: " + movementDate.ToString(), workCodeLastMov, tnaEvent, null, ""); //adiciona 1 segundo a diferença ddos movimentos para que a tarefa antiga seja considerada.
                }

                if (_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs > 0)
                {
                    // Same bounce filter as above, but the window ends at the close time instead
                    // of the read time.
                    DataTable dt2 = _logic.DbMethods.GetLastEmployeeMovimentsWorkCodeFrominterval(idEmployees, movDateOut.AddMinutes(-_logic.Parameters.ParametersDto.TimeIgnoreTaskMovs), movDateOut); // check movements in the interval of X mins, if true ignore the movements
                    if (dt2.Rows.Count > 1)
                    {
                        foreach (DataRow dr in dt2.Rows)
                        {
                            _logic.DbMethods.setMovimentIgnored(dr["idMoviments"].ToString(), true);
                        }
                    }
                }
            }

            // Reached for a different work code whether or not a task was open; the new work code
            // starts its own task.
            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Task Start");
            if (update)
            {
                UpdateMovement(movementDate, idEmployees, "84d060d0-e5a8-45f9-b867-5f3553d9418c", schedule, null);
            }
            else
            {
                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "84d060d0-e5a8-45f9-b867-5f3553d9418c", idDevice, string.Empty, "Employee - " + nameEmployee + " Work exterior IN on date: " + movementDate.ToString(), workCode, tnaEvent, null, "");
            }
            return true;
        }
        /// <summary>
        /// Prefixes the client id when one is set and routes to a log level: 0 Debug, 1 Warn, 2
        /// Fatal, and any other value Info.
        /// </summary>
        public void AddLogInformation(string text, int type)
        {
            switch (type)
            {
                case 0: //Debug
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + text);
                    break;
                case 1: //Warning
                    Log.Warn((_logic.ClientId != "" ? _logic.ClientId + " " : "") + text);
                    break;
                case 2: //Error
                    Log.Fatal((_logic.ClientId != "" ? _logic.ClientId + " " : "") + text);
                    break;
                default: //Default Info
                    Log.Info((_logic.ClientId != "" ? _logic.ClientId + " " : "") + text);
                    break;
            }
        }
        /// <summary>
        /// Returns true when date lies within TimeBetweenMovs minutes of the caller's last movement
        /// or of the next stored movement. Both bounds are inclusive, and only the first row of
        /// each table is used.
        /// </summary>
        public bool IgnoreMinInterval(string idEmployee, DateTime date, DataTable lastMov)
        {
            // Only the next movement is fetched here; the previous one has to be supplied by the
            // caller.
            DataTable nextMov = _logic.DbMethods.GetNextMovimentFromDateTime(1, idEmployee, date);

            // If either table is null, no check is made and the movement is kept.
            if (lastMov != null && nextMov != null)
            {
                if (lastMov.Rows.Count != 0)
                {
                    DateTime lastMovDate = Convert.ToDateTime(lastMov.Rows[0]["date"]);
                    DateTime checkDate = lastMovDate.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenMovs);
                    // With TimeBetweenMovs 2 and a last movement at 08:00, a read at 08:02 is
                    // still ignored while 08:02:01 is kept. With 0, only an exact same-time read
                    // is ignored.
                    if (date <= checkDate)
                    {
                        Log.Debug("ApplicationCore (NewMoviment) - Ignored Moviment - time bettween movs(" + _logic.Parameters.ParametersDto.TimeBetweenMovs.ToString() + ") DateMOV ->" + date.ToString() + " || lastMovDate ->" + lastMovDate.ToString());
                        return true;
                    }
                }
                if (nextMov.Rows.Count != 0)
                {
                    DateTime nextMovDate = Convert.ToDateTime(nextMov.Rows[0]["date"]);
                    DateTime checkDate = nextMovDate.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenMovs);
                    // Mirrors the check above against the following movement: with a next movement
                    // at 08:05 and 2 minutes, any read from 08:03 onward is ignored.
                    if (date >= checkDate)
                    {
                        Log.Debug("ApplicationCore (NewMoviment) - Ignored Moviment Next - time bettween movs(" + _logic.Parameters.ParametersDto.TimeBetweenMovs.ToString() + ") DateMOV ->" + date.ToString() + " || nextMovDate ->" + nextMovDate.ToString());
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Reports whether a movement for this employee already exists at this date and time.
        /// checkAll chooses between two lookups, and AddMovement always uses GetMovimentInDB.
        /// </summary>
        public bool IsDuplicatedMoviment(DateTime date, string idEmployee, bool checkAll = false)
        {
            // Employee id "0" is never treated as a duplicate, so it skips the lookup entirely.
            if (idEmployee == "0") return false;


            DataTable dt;
            if (checkAll)
                dt = _logic.DbMethods.GetMovimentInDB(idEmployee, date);
            else
                dt = _logic.DbMethods.GetMoviment(idEmployee, date);

            // A null table counts as not duplicated.
            if (dt != null && dt.Rows.Count > 0)
            {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "IsDuplicatedMoviment has return true");
                return true;
            }
            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "IsDuplicatedMoviment has return false");
            return false;
        }

        /// <summary>
        /// Stores one movement and returns the new id from addMoviment. It returns "-1" if the
        /// movement is a duplicate or any exception is raised, including a bad allMovsTimeAndAccess
        /// value or a failing schedule lookup.
        /// </summary>
        public string AddMovement(DateTime date, string idEmployee, string employeeName, string idSchedule, string moveType, string idDevice, string photo, string infoString, string workCode, int tnaEvent, ReasonDto reasonDto, string justification = "")
        {
            try
            {
                Log.Debug($"addMove, date: {date}, idEmployee: {idEmployee}, employeeName: {employeeName}, idSchedule: {idSchedule}, moveType: {moveType}, idDevice: {idDevice}, photo: {photo}, infoString: {infoString}, workCode: {workCode}, tnaEvent: {tnaEvent}, justification: {justification}");


                // Duplicates are skipped without logging here apart from IsDuplicatedMoviment's
                // own debug line.
                if (!IsDuplicatedMoviment(date, idEmployee, true))
                {
                    #region Check Work Code Movements for absences
                    // Absence booking runs only for a work-code movement with a real schedule
                    // (neither 0c4ee874 nor "-1") and a reason. Without reasonDto the block is
                    // skipped.
                    if (SharedUtils.IsWorkCodeMovement(workCode) && idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af" && idSchedule != "-1" && reasonDto != null)
                    {
                        Schedules sched = new Schedules(_logic, idSchedule);

                        DateTime startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                        // The schedule day runs from midnight plus HourToChangeDay. With a change
                        // hour of 04:30 and a read at 10:15, the day runs from 04:30 that day to
                        // 04:29:59 the next.
                        startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0).AddHours(sched.SchedulesDto.HourToChangeDay.Hour).AddMinutes(sched.SchedulesDto.HourToChangeDay.Minute);

                        if (sched.SchedulesDto.StartPreviousDay)
                        {
                            // StartPreviousDay moves the window back one day, so the same read
                            // then belongs to the day from the previous 04:30 to 04:29:59 today.
                            startOfDay = startOfDay.AddDays(-1);
                        }

                        DateTime endOfDay = startOfDay.AddDays(1).AddSeconds(-1);
                        // Entry and exit hours are placed on the read's calendar day without any
                        // shift into the window, unlike the approval check further down.
                        DateTime dateEntryHour = new DateTime(date.Year, date.Month, date.Day, sched.SchedulesDto.EntryHour.Hour, sched.SchedulesDto.EntryHour.Minute, sched.SchedulesDto.EntryHour.Second);
                        DateTime dateExitHour = new DateTime(date.Year, date.Month, date.Day, sched.SchedulesDto.ExitHour.Hour, sched.SchedulesDto.ExitHour.Minute, sched.SchedulesDto.ExitHour.Second);

                        // An entry with a work code is treated as a late start: with entry at
                        // 09:00 and no earlier plain movement that day, a 10:30 read books an
                        // absence from 09:00 to 10:30.
                        if (SharedUtils.IsEntryMovement(moveType, false))
                        {
                            DataTable dtLastMovWithoutWorkCode = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, startOfDay, date.AddSeconds(-1), false);
                            // Any movement without a work code earlier in the day, or a read at or
                            // before the entry hour, means there is no gap to fill.
                            if (dtLastMovWithoutWorkCode != null && dtLastMovWithoutWorkCode.Rows.Count == 0 && date > dateEntryHour)
                            {
                                // Existing absences are searched with 10 minutes of slack each
                                // side (08:50 to 10:40 in the example) so that overlapping records
                                // are not booked twice.
                                var checkStartTime = dateEntryHour.AddMinutes(-10);
                                var checkEndTime = date.AddMinutes(10);

                                var absenceInclDt = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, checkStartTime, checkEndTime);

                                if (absenceInclDt == null || absenceInclDt.Rows.Count == 0)
                                {
                                    // An empty string from CheckReasonsContingent is the only
                                    // result that lets the absence be written.
                                    if (CheckReasonsContingent(idEmployee, "", reasonDto.IdReasons.ToString(), dateEntryHour, date, false, true, false, string.Empty) == "")
                                    {
                                        ProcessAbsencesToDB(Guid.Parse(idEmployee), dateEntryHour, date, reasonDto.IdReasons, "",
                                            true, true, Guid.Empty, false, "", true, true, out var absenceIds, "", "");
                                    }
                                }
                            }
                        }
                        else if (SharedUtils.IsExitMovement(moveType, false))
                        {
                            // Exit case, mirrored: with exit at 18:00 and no plain movement after
                            // the read until the day ends, a 16:00 read books an absence from
                            // 16:00 to 18:00.
                            DataTable dtNextMovWithoutWorkCode = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, date.AddSeconds(1), endOfDay, false);
                            if (dtNextMovWithoutWorkCode != null && dtNextMovWithoutWorkCode.Rows.Count == 0 && date < dateExitHour)
                            {
                                var checkStartTime = date.AddMinutes(-10);
                                var checkEndTime = dateExitHour.AddMinutes(10);

                                var absenceInclDt = _logic.DbMethods.GetEmployeeDatePeriodAbsencesWithInclude(idEmployee, checkStartTime, checkEndTime);

                                if (absenceInclDt == null || absenceInclDt.Rows.Count == 0)
                                {
                                    if (CheckReasonsContingent(idEmployee, "", reasonDto.IdReasons.ToString(), date, dateExitHour, false, true, false, string.Empty) == "")
                                    {
                                        ProcessAbsencesToDB(Guid.Parse(idEmployee), date, dateExitHour, reasonDto.IdReasons, "",
                                            true, true, Guid.Empty, false, "", true, true, out var absenceIds, "", "");
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // The device row decides the time/access split. If no row is found, the
                    // defaults below apply and both flags stay true.
                    DataTable deviceDT = _logic.DbMethods.getDevicesById(idDevice);

                    #region Check movement type based on device type

                    bool addTime = true, addAccess = true, allMovsTimeAndAccess = false;

                    bool isAccessDevice = true, isTimeDevice = true;
                    // Fallback type id used when the device isn't found, so that it reaches the
                    // generic branch below.
                    string deviceTypeId = "ef7d0dac-8a14-409a-9ea6-55cbafc80aa2";
                    if (deviceDT != null && deviceDT.Rows.Count > 0)
                    {
                        deviceTypeId = deviceDT.Rows[0]["type"].ToString();

                        try 
                        { 
                            // An unreadable isAccessDevice or isTimeDevice value leaves the
                            // default of true.
                            isAccessDevice = Convert.ToBoolean(deviceDT.Rows[0]["isAccessDevice"]); 
                        }
                        catch {}

                        try
                        {
                            isTimeDevice = Convert.ToBoolean(deviceDT.Rows[0]["isTimeDevice"]);
                        }
                        catch {}

                        // This conversion has no guard, so a bad value throws to the outer catch
                        // and the method returns "-1".
                        allMovsTimeAndAccess = Convert.ToBoolean(deviceDT.Rows[0]["allMovsTimeAndAccess"]);

                    }

                    // moveMode stays 0 unless the same-day rule below makes this the day's first
                    // or last time record.
                    int moveMode = 0;
                    // For these device types the TNA event decides the split, not the device
                    // flags.
                    if (deviceTypeId == "784a4bb1-4c4b-43e6-8207-e575c8643e46"  // Dispositivos que usam apenas TNA
                            || deviceTypeId == "f34daccb-5441-495d-a9e5-67ad7234d0d5"                           // 'Parker-Hannifin InterConnect'
							|| deviceTypeId == "c0598826-2bcd-49a3-84e3-e143a55d1c3b"							// 'Ritmo 2.0'
                            || deviceTypeId == "4691422f-76b5-423b-a221-bfbc28aa8830"
                            || deviceTypeId == "0e0d5693-15e4-41fe-8d58-5fce70077ef5"
                            || deviceTypeId == "8ee29a9c-3c15-434b-a35b-41405b338530"
                            || deviceTypeId == "fd056a54-eed3-4ea0-97b9-da7e9734b6c9"
                            || deviceTypeId == "8413ca58-45f0-411b-b85b-19c57ab09faf"
                            || deviceTypeId == "ea4d23bd-b9a6-46c1-ad5e-083a0860bb6a"
                            || deviceTypeId == "4ce6cb71-bf6e-4301-b08b-95d424592084"
                            || deviceTypeId == "6e18502a-e9b0-4f3d-b271-7c69b9cac668") // 'ECAP'
                    {
                        // A negative event means none was reported, so the movement counts for
                        // both time and access.
                        if (tnaEvent < 0)
                        {
                            addTime = true;
                            addAccess = true;
                        }
                        else if (tnaEvent == (int)eventTNA.Entry || tnaEvent == (int)eventTNA.Exit || (isTimeDevice && !isAccessDevice))
                        {
                            addTime = true;
                            addAccess = false;
                        }
                        else
                        {
                            addTime = false;
                            addAccess = true;
                        }
                    }
                    else
                    {
                        // Generic devices start from their own flags. Further reclassification
                        // only happens when a device is both time and access.
                        addTime = isTimeDevice;
                        addAccess = isAccessDevice;

                        try
                        {
                            if (addTime && addAccess)
                            {
                                // With this parameter, the work code decides: "0", "1", "" and
                                // "-1" give a time record, and any other code becomes access-only
                                // with its type replaced by 36fed3ea.
                                if (_logic.Parameters.ParametersDto.AccessTimeMovimentWithWorkCode)
                                {
                                    if (workCode != "0" && workCode != "1" && workCode != "" && workCode != "-1")
                                    {
                                        addTime = false;
                                        moveType = "36fed3ea-aede-4fa4-b826-b2e647d372b4";
                                    }
                                    else
                                    {
                                        addTime = true;
                                    }
                                }
                                else if (!allMovsTimeAndAccess)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "moviment classified with time and access");
                                    addTime = false;

                                    // Plain midnight is used as the day start when there is no
                                    // schedule; otherwise the same change-hour window as above
                                    // applies.
                                    var startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                                    if (idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af" && idSchedule != "-1")
                                    {
                                        Schedules sched = new Schedules(_logic, idSchedule);
                                        startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0).AddHours(sched.SchedulesDto.HourToChangeDay.Hour).AddMinutes(sched.SchedulesDto.HourToChangeDay.Minute);
                                    
                                        if (sched.SchedulesDto.StartPreviousDay)
                                        {
                                            startOfDay = startOfDay.AddDays(-1);
                                        }
                                    }
                                    
                                    var endOfDay = startOfDay.AddDays(1).AddSeconds(-1);

                                    // With a positive TimeBetweenAccessMovs, nearby movements mark
                                    // the read as access traffic.
                                    if (_logic.Parameters.ParametersDto.TimeBetweenAccessMovs > 0)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "TimeBetweenAccessMovs has value:" + _logic.Parameters.ParametersDto.TimeBetweenAccessMovs.ToString());

                                        // Looks TimeBetweenAccessMovs minutes either side of date.
                                        // With 5, a read at 12:00 checks 11:55 to 12:05.
                                        DataTable dr = _logic.DbMethods.GetLastEmployeeMovimentsFromintervalAll(idEmployee, date.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenAccessMovs), date.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenAccessMovs), true, date);
                                        if (dr != null && dr.Rows.Count > 0)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee has moviments in period of time access. Update moviments to access only");
                                            // Every neighbour found is rewritten to insert type 0
                                            // with type 36fed3ea, and the new read stays
                                            // access-only.
                                            foreach (DataRow movDr in dr.Rows)
                                            {
                                                _logic.DbMethods.updateMovimentInsertType(movDr["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");

                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee does not have moviments in the selected time, moviment will be time moviment");
                                            addTime = true;
                                        }

                                    }
                                    else
                                    {
                                        // Without that parameter, the day's plain movements
                                        // decide: only a read before the first one or after the
                                        // last one becomes a time record.
                                        DataTable dtTemp = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, startOfDay, endOfDay, false);

                                        if (dtTemp.Rows.Count > 0)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee has moviments in the schedule");

                                            DateTime dateFirstMoviment = Convert.ToDateTime(dtTemp.Rows[0]["date"]);
                                            // Assumes the rows come back in date order, since row
                                            // 0 is taken as the first and the last row as the
                                            // last.
                                            DateTime dateLastMoviment = Convert.ToDateTime(dtTemp.Rows[dtTemp.Rows.Count - 1]["date"]);

                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "dateFirstMoviment:" + dateFirstMoviment.ToString("yyyy-MM-dd HH:mm:ss"));
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "dateLastMoviment:" + dateLastMoviment.ToString("yyyy-MM-dd HH:mm:ss"));
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "date:" + date.ToString("yyyy-MM-dd HH:mm:ss"));

                                            // With plain movements at 08:00 and 17:00, a 07:50
                                            // read becomes time and a 12:00 read stays
                                            // access-only.
                                            if (date < dateFirstMoviment)
                                            {
                                                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Moviment before first moviment, this will be time moviment");
                                                addTime = true;
                                                moveMode = 1;

                                                // The previous first movement gives up its time role
                                                // only if its insertType is "1" and the day has more
                                                // than one distinct movement time. A lone movement
                                                // is left untouched.
                                                if (dtTemp.Rows[0]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment)
                                                {
                                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Update first moviment, remove time moviment");
                                                    _logic.DbMethods.updateMovimentInsertType(dtTemp.Rows[0]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                                }
                                            }
                                            else if (date > dateLastMoviment)
                                            {
                                                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Moviment after last moviment, this will be time moviment");
                                                addTime = true;
                                                moveMode = 1;

                                                if (dtTemp.Rows[dtTemp.Rows.Count - 1]["insertType"].ToString() == "1" && dateFirstMoviment != dateLastMoviment)
                                                {
                                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Update last moviment, remove time moviment");
                                                    _logic.DbMethods.updateMovimentInsertType(dtTemp.Rows[dtTemp.Rows.Count - 1]["idMoviments"].ToString(), 0, false, true, "36fed3ea-aede-4fa4-b826-b2e647d372b4");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The first plain movement of the day always becomes a
                                            // time record.
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Does not exist moviments, this will be time moviment");
                                            addTime = true;
                                            moveMode = 1;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex) {
                            // The error is only logged, and the flags keep whatever values they
                            // had when it was thrown, for example addTime already set to false.
                            Log.Error(ex.Message ?? "", ex);
                        }
                    }
                    #endregion

                    // Movements default to scheduled; without a schedule, or when approval isn't
                    // required, they stay that way.
                    bool IsScheduled = true; // Oids.NoSchedule - considerar sempre as batidas como programadas

                    // Only the 0c4ee874 id skips this check; "-1" is not excluded here.
                    if (idSchedule != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                    {
                        // Check for schedules with required approval for movements outside the schedule times
                        bool requiredApprovalMovementsOutsideSchedule = _logic.Parameters.ParametersDto.RequiredApprovalMovementsOutsideSchedule;

                        var employeeDt = _logic.DbMethods.getEmployee(idEmployee, false);

                        if (employeeDt != null && employeeDt.Rows.Count > 0)
                        {
                            // An employee with differentParameters can override the global flag.
                            // If several rows carry the name, the last one wins, and a value
                            // GetBool can't read counts as true.
                            if (Convert.ToBoolean(employeeDt.Rows[0]["differentParameters"]))
                            {
                                var dtEmployeesParameters = _logic.DbMethods.GetEmployeesParameters(idEmployee);
                                if (dtEmployeesParameters != null && dtEmployeesParameters.Rows.Count > 0)
                                {
                                    for (int i = 0; i < dtEmployeesParameters.Rows.Count; i++)
                                    {
                                        if (dtEmployeesParameters.Rows[i]["name"].ToString() == "requiredApprovalMovementsOutsideSchedule")
                                        {
                                            requiredApprovalMovementsOutsideSchedule = SharedUtils.GetBool(dtEmployeesParameters.Rows[i]["value"], true);
                                        }
                                    }
                                }
                            }
                        }

                        if (requiredApprovalMovementsOutsideSchedule)
                        {
                            Schedules sched = new Schedules(_logic, idSchedule);

                            // Schedules marked Isento skip the window check, so their movements
                            // stay scheduled.
                            if (!sched.SchedulesDto.Isento)
                            {
                                var startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                                startOfDay = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0).AddHours(sched.SchedulesDto.HourToChangeDay.Hour).AddMinutes(sched.SchedulesDto.HourToChangeDay.Minute);

                                if (sched.SchedulesDto.StartPreviousDay)
                                {
                                    startOfDay = startOfDay.AddDays(-1);
                                }

                                var endOfDay = startOfDay.AddDays(1).AddSeconds(-1);

                                // Entry and exit hours start on the read's calendar day and are
                                // then shifted by a day if they fall outside the schedule window.
                                DateTime dateEntryHour = new DateTime(date.Year, date.Month, date.Day, sched.SchedulesDto.EntryHour.Hour, sched.SchedulesDto.EntryHour.Minute, sched.SchedulesDto.EntryHour.Second);

                                // add 1 day if date is the start day and idSchedule startPreviousDay = true
                                if (dateEntryHour < startOfDay)
                                {
                                    // With StartPreviousDay and a window from 22:00 the previous
                                    // evening, an 06:00 entry built on an earlier day is moved
                                    // forward so that it lands inside the window.
                                    dateEntryHour = dateEntryHour.AddDays(1);
                                }

                                // remove 1 day if date is the last day and idSchedule startPreviousDay = true
                                if (dateEntryHour > endOfDay)
                                {
                                    dateEntryHour = dateEntryHour.AddDays(-1);
                                }

                                // The allowed window opens StartEntryHour before the entry. With
                                // entry 09:00 and StartEntryHour 01:00 it opens at 08:00.
                                DateTime dateStartEntryHour = dateEntryHour.AddHours(-sched.SchedulesDto.StartEntryHour.Hour).AddMinutes(-sched.SchedulesDto.StartEntryHour.Minute).AddSeconds(-sched.SchedulesDto.StartEntryHour.Second);

                                DateTime dateExitHour = new DateTime(date.Year, date.Month, date.Day, sched.SchedulesDto.ExitHour.Hour, sched.SchedulesDto.ExitHour.Minute, sched.SchedulesDto.ExitHour.Second);

                                if (dateExitHour < startOfDay)
                                {
                                    dateExitHour = dateExitHour.AddDays(1);
                                }

                                if (dateExitHour > endOfDay)
                                {
                                    dateExitHour = dateExitHour.AddDays(-1);
                                }

                                // It closes StopExitHour after the exit. With exit 18:00 and 02:00
                                // it closes at 20:00, so reads at 07:30 or 20:30 are unscheduled.
                                DateTime dateStopExitHour = dateExitHour.AddHours(sched.SchedulesDto.StopExitHour.Hour).AddMinutes(sched.SchedulesDto.StopExitHour.Minute).AddSeconds(sched.SchedulesDto.StopExitHour.Second);

                                if (date < dateStartEntryHour || date > dateStopExitHour)
                                {
                                    IsScheduled = false;
                                }
                                else
                                {
                                    // check if exist breaks

                                    if (moveType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53"
                                        || moveType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                    {
                                        bool breaksExist = false;
                                        // Breaks are loaded for this day's window before
                                        // BreaksList is read.
                                        sched.LoadScheduleBreaks(startOfDay, endOfDay);
                                        foreach (BreakDto scheduleBreaksDetailsDto in sched.SchedulesDto.BreaksList)
                                        {
                                            // Each break the read misses sets false; hitting at
                                            // least one break sets breaksExist.
                                            if (date < scheduleBreaksDetailsDto.StartEntryHourDate || date > scheduleBreaksDetailsDto.StopExitHourDate)
                                            {
                                                IsScheduled = false;
                                            }
                                            else
                                            {
                                                breaksExist = true;
                                            }
                                        }

                                        // A hit on any break restores true. With no breaks at all,
                                        // the loop never runs and the read stays scheduled.
                                        if (breaksExist && !IsScheduled) IsScheduled = true; // check breaks time and schedule time
                                    }

                                }
                            }
                        }
                    }

                    // Writes the movement under the current user's id with the computed flags and
                    // mode. The id it returns becomes this method's result.
                    return _logic.DbMethods.addMoviment(date, idEmployee, moveType, idDevice, photo, _logic.EmployeeDetails.User.IdUsers.ToString(), "", workCode, "", "", IsScheduled, addTime, addAccess, true, moveMode, false, "");
                }
            }
            catch (Exception ex)
            {
                // Any failure above, including the schedule and device lookups, ends here and the
                // method returns "-1".
                Log.Error("Error add moviment: " + ex.Message, ex);
            }
            return "-1";
        }
    }
}
