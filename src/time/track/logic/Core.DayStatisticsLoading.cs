/*
 * Builds one day's schedule model and sorts employees into attendance lists for the daily
 * statistics. LoadDateSchedulesInfo reads schedule/profile rows and keeps each profile's employees
 * who are not absent or on vacation. Employees with a schedule change on the date are moved to the
 * schedule they had before. It then adds one CoreSchedules per schedule, with timed CoreOperations
 * taken from the schedule's entry and exit windows. LoadEmployeesInfoBasedOnTheLastMovs takes such
 * CoreSchedules and places each employee into IN, ON BREAK, EXTRA HOURS, LATE, LATE OUT or others
 * from their latest movement, and addStatisticsToDB stores those lists as strings in the current
 * date's statistics row. The field idCoreSchedulesCount is shared across calls on the Core
 * instance and grows by one for each CoreSchedules created.
 */
using log4net;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Fills res.CoreSchedules in two passes and returns the same res object it was given. The
        /// first pass reads columns idSchedule, isento and idProfile from each row. The second pass
        /// regroups employees whose schedule changed on res.Date. The data argument is used only to
        /// fetch profile employees; absences, schedule changes and all operation times use
        /// res.Date.
        /// </summary>
        public DaysInformation LoadDateSchedulesInfo(DataTable dateSchedulesProfiles, DaysInformation res, DateTime data)
        {
            // Maps an idScheduleBefore string to an ArrayList of employee id strings. It is filled
            // during the first pass and consumed by the second.
            Hashtable SchedulesChanged = new Hashtable();

            for (int i = 0; i < dateSchedulesProfiles.Rows.Count; i++)
            {
                string idSchedule = dateSchedulesProfiles.Rows[i]["idSchedule"].ToString();

                // Rows with this one fixed schedule id are skipped entirely, so their profile's
                // employees get no CoreSchedules from this row.
                if (idSchedule == "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af")
                    continue;

                bool isento = false;

                // isento stays false when the column is DBNull or cannot be converted, because
                // Convert.ToBoolean throws on such values and the exception is swallowed.
                try
                {
                    isento = Convert.ToBoolean(dateSchedulesProfiles.Rows[i]["isento"]);
                }
                catch
                {
                }

                string idProfile = dateSchedulesProfiles.Rows[i]["idProfile"].ToString();
                // The lookup passes the logged-in user's id and the data argument. A null result
                // skips this row without logging.
                DataTable dtemployees = _logic.DbMethods.GetAllProfileEmployees(idProfile, _logic.EmployeeDetails.User.IdUsers.ToString(), data);

                if (dtemployees != null)
                {
                    // The row's isento flag is forwarded to the absence lookup. The result holds
                    // employee ids as strings.
                    ArrayList employees = RemoveEmployeesOnAbsencesOrOnVacations(dtemployees, res.Date, isento);
                    // The loop walks a copy because employees shrinks through Remove. Indexing the
                    // original would skip the entry that slides into the removed slot.
                    ArrayList clone = (ArrayList)employees.Clone();

                    for (int j = 0; j < clone.Count; j++)
                    {
                        // Only the first change row's idScheduleBefore is used. Employees without
                        // a change stay in this schedule's list.
                        var schedulesChanges = _logic.DbMethods.GetEmployeeScheduleChangeFromDate(clone[j].ToString(), res.Date);

                        if (schedulesChanges != null && schedulesChanges.Rows.Count > 0)
                        {
                            // The employee leaves this schedule's list and is counted under their
                            // previous schedule in the second pass.
                            employees.Remove(clone[j]);
                            var id = schedulesChanges.Rows[0]["idScheduleBefore"].ToString();

                            // The Hashtable indexer returns null for a missing key. The first
                            // employee for an id therefore creates the list, and later ones append
                            // to it.
                            if (SchedulesChanged[id] == null)
                            {
                                ArrayList employeesInScheduleChange = new ArrayList
                                {
                                    clone[j].ToString()
                                };

                                SchedulesChanged.Add(id, employeesInScheduleChange);
                            }
                            else
                            {
                                ArrayList employeesInScheduleChange = (ArrayList)SchedulesChanged[id];
                                employeesInScheduleChange.Add(clone[j].ToString());

                                SchedulesChanged[id] = employeesInScheduleChange;
                            }
                        }
                    }

                    // When every employee was filtered out (absent, on vacation or changed
                    // schedule), no CoreSchedules is created and the counter does not move.
                    if (employees.Count > 0)
                    {
                        // Incremented before use, so the new CoreSchedules and all its operations
                        // share the id previous+1, which links operations back to their schedule.
                        idCoreSchedulesCount++;
                        CoreSchedules coreSchedules = new CoreSchedules(idCoreSchedulesCount, res.Date, idSchedule, employees);

                        #region Detalhes do Schedule
                        // When the details lookup returns null or no rows, only an error is
                        // logged. The CoreSchedules is still added below, without Schedule, Breaks
                        // or Operations set.
                        DataTable dtGetSchedule = _logic.DbMethods.GetSchedule(idSchedule);

                        if (dtGetSchedule != null)
                        {
                            if (dtGetSchedule.Rows.Count > 0)
                            {
                                coreSchedules.Schedule = dtGetSchedule;
                                coreSchedules.Breaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);

                                ArrayList operations = new ArrayList();
                                // Exempt schedules (isento true) get an empty operations list.
                                // Non-exempt ones get six operations, with kinds 0, 3, 1, 0, 0 and
                                // 2 in that order.
                                if (!Convert.ToBoolean(dtGetSchedule.Rows[0]["isento"]))
                                {
                                    // Only the time of day of entryHour is kept and placed on
                                    // res.Date. For example, a stored 09:00 becomes 09:00 on
                                    // res.Date.
                                    DateTime entryHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["entryHour"]);
                                    DateTime entryHour = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, entryHourTemp.Hour, entryHourTemp.Minute, entryHourTemp.Second);
                                    CoreOperations coreOperationsCheckpoint = new CoreOperations(entryHour, 0, idCoreSchedulesCount)
                                    {
                                        Alarm = true
                                    };
                                    operations.Add(coreOperationsCheckpoint);

                                    // startEntryHour is treated as a length of time subtracted
                                    // from the entry time. For example, entry 09:00 with 00:30:00
                                    // gives 08:30; entry 00:15 with 00:30:00 gives 23:45 on the
                                    // day before res.Date.
                                    DateTime startEntryHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["startEntryHour"]);
                                    DateTime startEntryHour = entryHour;
                                    startEntryHour = startEntryHour.AddHours(-startEntryHourTemp.Hour);
                                    startEntryHour = startEntryHour.AddMinutes(-startEntryHourTemp.Minute);
                                    startEntryHour = startEntryHour.AddSeconds(-startEntryHourTemp.Second);
                                    CoreOperations coreOperationsStart = new CoreOperations(startEntryHour, 3, idCoreSchedulesCount);
                                    operations.Add(coreOperationsStart);

                                    // stopEntryHour is added to the entry time, so entry 09:00
                                    // with 01:00:00 gives 10:00. This is the only operation in the
                                    // set that is given the employees list.
                                    DateTime stopEntryHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["stopEntryHour"]);
                                    DateTime stopEntryHour = entryHour;
                                    stopEntryHour = stopEntryHour.AddHours(stopEntryHourTemp.Hour);
                                    stopEntryHour = stopEntryHour.AddMinutes(stopEntryHourTemp.Minute);
                                    stopEntryHour = stopEntryHour.AddSeconds(stopEntryHourTemp.Second);
                                    CoreOperations coreOperationsStop = new CoreOperations(stopEntryHour, 1, idCoreSchedulesCount)
                                    {
                                        Employees = employees
                                    };
                                    operations.Add(coreOperationsStop);

                                    // Exit is placed on res.Date like entry. A night shift with
                                    // entry 22:00 and exit 06:00 therefore has its exit eight
                                    // hours after midnight of the same day, before its entry.
                                    DateTime exitHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["exitHour"]);
                                    DateTime exitHour = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, exitHourTemp.Hour, exitHourTemp.Minute, exitHourTemp.Second);
                                    CoreOperations coreOperationsCheckpointOut = new CoreOperations(exitHour, 0, idCoreSchedulesCount)
                                    {
                                        Alarm = true
                                    };
                                    operations.Add(coreOperationsCheckpointOut);

                                    // Subtracted from exit the same way as the entry window: exit
                                    // 18:00 with 00:15:00 gives 17:45.
                                    DateTime startExitHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["startExitHour"]);
                                    DateTime startExitHour = exitHour;
                                    startExitHour = startExitHour.AddHours(-startExitHourTemp.Hour);
                                    startExitHour = startExitHour.AddMinutes(-startExitHourTemp.Minute);
                                    startExitHour = startExitHour.AddSeconds(-startExitHourTemp.Second);
                                    CoreOperations coreOperationsStartOut = new CoreOperations(startExitHour, 0, idCoreSchedulesCount);
                                    operations.Add(coreOperationsStartOut);

                                    // Added to exit, so exit 18:00 with 02:00:00 gives 20:00.
                                    DateTime stopExitHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["stopExitHour"]);
                                    DateTime stopExitHour = exitHour;
                                    stopExitHour = stopExitHour.AddHours(stopExitHourTemp.Hour);
                                    stopExitHour = stopExitHour.AddMinutes(stopExitHourTemp.Minute);
                                    stopExitHour = stopExitHour.AddSeconds(stopExitHourTemp.Second);
                                    CoreOperations coreOperationsStopOut = new CoreOperations(stopExitHour, 2, idCoreSchedulesCount);
                                    operations.Add(coreOperationsStopOut);
                                }

                                coreSchedules.Operations = operations;
                            }
                            else
                            {
                                // The client id prefixes the message only when UseCloud is set;
                                // otherwise the prefix is empty.
                                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - schedule(" + idSchedule + ") details are removed.");
                            }
                        }
                        else
                        {
                            Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - Error finding schedule(" + idSchedule + ") details.");
                        }
                        #endregion
                        res.CoreSchedules.Add(coreSchedules);
                    }
                }
            }

            #region Acerta os dados do profile do horario alterado !!
            // Second pass over the employees regrouped by their previous schedule id. Each group
            // either joins an existing CoreSchedules or gets a new one.
            if (SchedulesChanged.Keys.Count != 0)
            {
                foreach (object key in SchedulesChanged.Keys)
                {
                    bool exist = false;
                    string idSchedule = key.ToString();
                    ArrayList employees = (ArrayList)SchedulesChanged[key];

                    // Only the first CoreSchedules with a matching id receives the employees. If
                    // several profile rows produced the same schedule, the later ones are left
                    // unchanged.
                    foreach (CoreSchedules schedules in res.CoreSchedules)
                    {
                        if (schedules.IdSchedule == idSchedule)
                        {
                            exist = true;
                            // AddRange does not check for duplicates. Operations already built for
                            // that schedule are not rebuilt.
                            schedules.Employees.AddRange(employees);
                            break;
                        }
                    }

                    // No schedule with this id came out of the first pass, so one is built here
                    // the same way. The fixed id skipped in the first pass is not checked in this
                    // pass.
                    if (!exist)
                    {
                        idCoreSchedulesCount++;
                        // The employees here already passed the absence and vacation filter in the
                        // first pass, so they are not checked again.
                        CoreSchedules coreSchedules = new CoreSchedules(idCoreSchedulesCount, res.Date, idSchedule, employees);

                        #region Detalhes do Schedule
                        // The same null and empty handling as in the first pass applies. The
                        // schedule is added even when its details are missing.
                        DataTable dtGetSchedule = _logic.DbMethods.GetSchedule(idSchedule);

                        if (dtGetSchedule != null)
                        {
                            if (dtGetSchedule.Rows.Count > 0)
                            {
                                coreSchedules.Schedule = dtGetSchedule;
                                coreSchedules.Breaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);

                                ArrayList operations = new ArrayList();
                                if (!Convert.ToBoolean(dtGetSchedule.Rows[0]["isento"]))
                                {
                                    DateTime entryHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["entryHour"]);
                                    DateTime entryHour = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, entryHourTemp.Hour, entryHourTemp.Minute, entryHourTemp.Second);
                                    CoreOperations coreOperationsCheckpoint = new CoreOperations(entryHour, 0, idCoreSchedulesCount)
                                    {
                                        Alarm = true
                                    };
                                    operations.Add(coreOperationsCheckpoint);

                                    DateTime startEntryHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["startEntryHour"]);
                                    DateTime startEntryHour = entryHour;
                                    startEntryHour = startEntryHour.AddHours(-startEntryHourTemp.Hour);
                                    startEntryHour = startEntryHour.AddMinutes(-startEntryHourTemp.Minute);
                                    startEntryHour = startEntryHour.AddSeconds(-startEntryHourTemp.Second);
                                    CoreOperations coreOperationsStart = new CoreOperations(startEntryHour, 3, idCoreSchedulesCount);
                                    operations.Add(coreOperationsStart);

                                    DateTime stopEntryHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["stopEntryHour"]);
                                    DateTime stopEntryHour = entryHour;
                                    stopEntryHour = stopEntryHour.AddHours(stopEntryHourTemp.Hour);
                                    stopEntryHour = stopEntryHour.AddMinutes(stopEntryHourTemp.Minute);
                                    stopEntryHour = stopEntryHour.AddSeconds(stopEntryHourTemp.Second);
                                    CoreOperations coreOperationsStop = new CoreOperations(stopEntryHour, 1, idCoreSchedulesCount)
                                    {
                                        Employees = employees
                                    };
                                    operations.Add(coreOperationsStop);

                                    DateTime exitHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["exitHour"]);
                                    DateTime exitHour = new DateTime(res.Date.Year, res.Date.Month, res.Date.Day, exitHourTemp.Hour, exitHourTemp.Minute, exitHourTemp.Second);
                                    CoreOperations coreOperationsCheckpointOut = new CoreOperations(exitHour, 0, idCoreSchedulesCount)
                                    {
                                        Alarm = true
                                    };
                                    operations.Add(coreOperationsCheckpointOut);

                                    DateTime startExitHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["startExitHour"]);
                                    DateTime startExitHour = exitHour;
                                    startExitHour = startExitHour.AddHours(-startExitHourTemp.Hour);
                                    startExitHour = startExitHour.AddMinutes(-startExitHourTemp.Minute);
                                    startExitHour = startExitHour.AddSeconds(-startExitHourTemp.Second);
                                    CoreOperations coreOperationsStartOut = new CoreOperations(startExitHour, 0, idCoreSchedulesCount);
                                    operations.Add(coreOperationsStartOut);

                                    DateTime stopExitHourTemp = Convert.ToDateTime(dtGetSchedule.Rows[0]["stopExitHour"]);
                                    DateTime stopExitHour = exitHour;
                                    stopExitHour = stopExitHour.AddHours(stopExitHourTemp.Hour);
                                    stopExitHour = stopExitHour.AddMinutes(stopExitHourTemp.Minute);
                                    stopExitHour = stopExitHour.AddSeconds(stopExitHourTemp.Second);
                                    CoreOperations coreOperationsStopOut = new CoreOperations(stopExitHour, 2, idCoreSchedulesCount);
                                    operations.Add(coreOperationsStopOut);
                                }

                                coreSchedules.Operations = operations;
                            }
                            else
                            {
                                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - schedule(" + idSchedule + ") details are removed.");
                            }
                        }
                        else
                        {
                            Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - Error finding schedule(" + idSchedule + ") details.");
                        }
                        #endregion
                        res.CoreSchedules.Add(coreSchedules);
                    }
                }
            }
            #endregion

            // Because res is mutated in place, callers holding the same DaysInformation already
            // see the new CoreSchedules.
            return res;
        }

        /// <summary>
        /// Each list becomes a string through Utils.putIdEmployessOnString, and strConnectedDevices
        /// is passed on unchanged. A null or empty lookup for the current date inserts a new row;
        /// otherwise the first returned row's idStatistics is updated.
        /// </summary>
        public void addStatisticsToDB(ArrayList EmployeesIN, ArrayList EmployeesLATE, ArrayList EmployeesLATEOUT, ArrayList EmployeesFAULTS, ArrayList EmployeesONBREAK, ArrayList EmployeesVACANCIES, ArrayList EmployeesABCENSES, ArrayList EmployeesEXTRAHOURS, string strConnectedDevices, ArrayList EmployeesOthers)
        {
            string strIN = Utils.putIdEmployessOnString(EmployeesIN);
            string strLATE = Utils.putIdEmployessOnString(EmployeesLATE);
            string strLATEOUT = Utils.putIdEmployessOnString(EmployeesLATEOUT);
            string strFAULTS = Utils.putIdEmployessOnString(EmployeesFAULTS);
            string strONBREAK = Utils.putIdEmployessOnString(EmployeesONBREAK);
            string strVACANCIES = Utils.putIdEmployessOnString(EmployeesVACANCIES);
            string strABCENSES = Utils.putIdEmployessOnString(EmployeesABCENSES);
            string strEXTRAHOURS = Utils.putIdEmployessOnString(EmployeesEXTRAHOURS);
            string strOTHERS = Utils.putIdEmployessOnString(EmployeesOthers);

            // The lookup and the stored date both come from DateTime.Now at call time, not from
            // any schedule date.
            DataTable dtGetStatisticsFromDate = _logic.DbMethods.GetStatisticsFromDate(DateTime.Now);

            if (dtGetStatisticsFromDate == null || dtGetStatisticsFromDate.Rows.Count == 0)
            {
                _logic.DbMethods.addStatistic(DateTime.Now, strIN, strLATE, strLATEOUT, strONBREAK, strFAULTS, strVACANCIES, strABCENSES, strEXTRAHOURS, strConnectedDevices, strOTHERS);
            }
            else
            {
                string statisticsID = dtGetStatisticsFromDate.Rows[0]["idStatistics"].ToString();
                _logic.DbMethods.changeStatistics(statisticsID, DateTime.Now, strIN, strLATE, strLATEOUT, strONBREAK, strFAULTS, strVACANCIES, strABCENSES, strEXTRAHOURS, strConnectedDevices, strOTHERS);
            }
        }

        /// <summary>
        /// Mutates the caller's lists. It removes not-started schedules from schedulesUnfinished
        /// and appends employee id strings to the ref lists, and it only adds to or removes from
        /// those lists, never replacing them. Each employee is classified under the first
        /// unfinished schedule listing them. Employees not handled by any schedule are classified
        /// afterwards from today's movements.
        /// </summary>
        public void LoadEmployeesInfoBasedOnTheLastMovs(
            ArrayList schedulesUnfinished,
            ArrayList notStartedSchedulesCoreId,
            DateTime dateToday,
            ref ArrayList employeesIN,
            ref ArrayList employeesLATE,
            ref ArrayList employeesLATEOUT,
            ref ArrayList employeesONBREAK,
            ref ArrayList employeesFAULTS,
            ref ArrayList employeesVACANCIES,
            ref ArrayList employeesABCENSES,
            ref ArrayList employeesEXTRAHOURS,
            ref ArrayList employeesOthers)
        {
            // Serves as the set of employees still to classify. An id is removed when a schedule
            // first handles it, so an employee listed in two schedules is handled once. Schedule
            // employees missing from AuxiliarTables.Employees are never classified.
            var allEmployeesId = _logic.AuxiliarTables.Employees.Select(x => x.IdEmployees).ToList();

            // Iterates a copy because removing from schedulesUnfinished while enumerating it would
            // throw InvalidOperationException.
            var aux = new ArrayList();

            aux.AddRange(schedulesUnfinished);

            foreach (CoreSchedules cs in aux)
            {
                foreach (int id in notStartedSchedulesCoreId)
                {
                    // Matches CoreSchedules.Id, the counter value assigned in
                    // LoadDateSchedulesInfo, against the not-started ids.
                    if (cs.Id == id)
                    {
                        schedulesUnfinished.Remove(cs);
                        break;
                    }
                }
            }

            DateTime dateTimeHourToChangeDay;
            foreach (CoreSchedules cs in schedulesUnfinished)
            {
                if (cs.Schedule.Rows.Count <= 0)
                    continue;

                // The day-change moment defaults to midnight of cs.Date. When hourToChangeDay
                // cannot be converted, the error is logged and midnight is kept. Only its time of
                // day is used and placed on cs.Date, so a stored 05:00 becomes 05:00 on cs.Date.
                dateTimeHourToChangeDay = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, 0, 0, 0);

                try
                {
                    dateTimeHourToChangeDay = Convert.ToDateTime(cs.Schedule.Rows[0]["hourToChangeDay"]);
                }
                catch (Exception e)
                {
                    Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "Error: hourToChangeDay not defined. Use default (00:00)", e);
                }
                dateTimeHourToChangeDay = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, dateTimeHourToChangeDay.Hour, dateTimeHourToChangeDay.Minute, dateTimeHourToChangeDay.Second);

                // Exempt schedules have no entry or exit windows. An employee is IN only when the
                // latest movement since the day-change moment has one of the two IN type ids and
                // falls on dateToday; otherwise they go to others. Guid.Parse throws
                // FormatException for ids that are not GUIDs.
                if (Convert.ToBoolean(cs.Schedule.Rows[0]["isento"]))
                {
                    foreach (string employeeScheduleId in cs.Employees)
                    {
                        if (allEmployeesId.Contains(Guid.Parse(employeeScheduleId)))
                        {
                            allEmployeesId.Remove(Guid.Parse(employeeScheduleId));

                            bool exists = true;
                            DataTable dataTableMovs = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(employeeScheduleId, dateTimeHourToChangeDay, DateTime.Now, false);
                            if (dataTableMovs != null)
                            {
                                if (dataTableMovs.Rows.Count != 0)
                                {
                                    string movType = dataTableMovs.Rows[dataTableMovs.Rows.Count - 1]["movimentType"].ToString();
                                    DateTime date = Convert.ToDateTime(dataTableMovs.Rows[dataTableMovs.Rows.Count - 1]["date"]);
                                    if (movType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || movType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                                    {
                                        if (date.Date == dateToday.Date)
                                        {
                                            employeesIN.Add(employeeScheduleId);
                                            exists = false;
                                        }
                                    }
                                }
                            }

                            if (exists)
                            {
                                employeesOthers.Add(employeeScheduleId);
                            }
                        }
                    }
                    // Skips the window-based classification below for exempt schedules.
                    continue;
                }

                // Rebuilds the same entry and exit windows as LoadDateSchedulesInfo, this time on
                // cs.Date.
                DateTime dateTime = Convert.ToDateTime(cs.Schedule.Rows[0]["entryHour"]);
                DateTime dateTimeEntryHour = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);

                dateTime = Convert.ToDateTime(cs.Schedule.Rows[0]["startEntryHour"]);
                DateTime dateTimeStartEntryHour = dateTimeEntryHour;
                dateTimeStartEntryHour = dateTimeStartEntryHour.AddHours(-dateTime.Hour);
                dateTimeStartEntryHour = dateTimeStartEntryHour.AddMinutes(-dateTime.Minute);
                dateTimeStartEntryHour = dateTimeStartEntryHour.AddSeconds(-dateTime.Second);

                dateTime = Convert.ToDateTime(cs.Schedule.Rows[0]["stopEntryHour"]);
                DateTime dateTimeStopEntryHour = dateTimeEntryHour;
                dateTimeStopEntryHour = dateTimeStopEntryHour.AddHours(dateTime.Hour);
                dateTimeStopEntryHour = dateTimeStopEntryHour.AddMinutes(dateTime.Minute);
                dateTimeStopEntryHour = dateTimeStopEntryHour.AddSeconds(dateTime.Second);

                dateTime = Convert.ToDateTime(cs.Schedule.Rows[0]["exitHour"]);
                DateTime dateTimeExitHour = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);

                dateTime = Convert.ToDateTime(cs.Schedule.Rows[0]["startExitHour"]);
                DateTime dateTimeStartExitHour = dateTimeExitHour;
                dateTimeStartExitHour = dateTimeStartExitHour.AddHours(-dateTime.Hour);
                dateTimeStartExitHour = dateTimeStartExitHour.AddMinutes(-dateTime.Minute);
                dateTimeStartExitHour = dateTimeStartExitHour.AddSeconds(-dateTime.Second);

                dateTime = Convert.ToDateTime(cs.Schedule.Rows[0]["stopExitHour"]);
                DateTime dateTimeStopExitHour = dateTimeExitHour;
                dateTimeStopExitHour = dateTimeStopExitHour.AddHours(dateTime.Hour);
                dateTimeStopExitHour = dateTimeStopExitHour.AddMinutes(dateTime.Minute);
                dateTimeStopExitHour = dateTimeStopExitHour.AddSeconds(dateTime.Second);

                // Only schedules whose entry window opened before dateToday are classified here.
                // Employees of later schedules stay in allEmployeesId and fall through to the
                // final loop.
                if (dateTimeStartEntryHour < dateToday)
                {
                    foreach (string employeeScheduleId in cs.Employees)
                    {
                        if (allEmployeesId.Contains(Guid.Parse(employeeScheduleId)))
                        {
                            allEmployeesId.Remove(Guid.Parse(employeeScheduleId));
                            // Reads movements from the day-change moment up to now.
                            DataTable dataTableMovs = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(employeeScheduleId, dateTimeHourToChangeDay, DateTime.Now, false);

                            // containsIN is set by both the IN and the on-break types and drives
                            // the LATE check. The other two flags only keep the employee out of
                            // LATE OUT. exists stays true when no list takes the employee, which
                            // sends them to others.
                            bool containsIN = false;
                            bool containsEXTRAHOURS = false;
                            bool containsLATEOUTOREARLYIN = false;
                            bool exists = true;

                            if (dataTableMovs != null && dataTableMovs.Rows.Count != 0)
                            {
                                string movType1 = dataTableMovs.Rows[dataTableMovs.Rows.Count - 1]["movimentType"].ToString();
                                DateTime date11 = Convert.ToDateTime(dataTableMovs.Rows[dataTableMovs.Rows.Count - 1]["date"]);
                                DateTime date2;
                                date2 = DateTime.Now;
                                DateTime dateToday2 = new DateTime(date2.Year, date2.Month, date2.Day, 0, 0, 0);
                                // The cutoff is midnight at the start of yesterday. If now is on
                                // day D, a latest movement at 23:00 on D-2 counts as old.
                                // Old-movement employees already in absences or faults are skipped
                                // completely, not even added to others; any others keep all flags
                                // false.
                                if (date11 < dateToday2.AddDays(-1))
                                {
                                    if (employeesABCENSES.Contains(employeeScheduleId))
                                        continue;

                                    if (employeesFAULTS.Contains(employeeScheduleId))
                                        continue;
                                }
                                else
                                {
                                    // Either of these two type ids puts the employee in IN and
                                    // removes any entry for them from faults.
                                    if (movType1 == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || movType1 == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                                    {
                                        employeesIN.Add(employeeScheduleId);
                                        containsIN = true;
                                        exists = false;
                                        if (employeesFAULTS.Contains(employeeScheduleId))
                                        {
                                            employeesFAULTS.Remove(employeeScheduleId);
                                        }
                                    }
                                    else if (movType1 == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                                    {
                                        employeesONBREAK.Add(employeeScheduleId);
                                        containsIN = true;
                                        exists = false;
                                        if (employeesFAULTS.Contains(employeeScheduleId))
                                        {
                                            employeesFAULTS.Remove(employeeScheduleId);
                                        }
                                    }
                                    else if (movType1 == "efbee471-0088-4938-b963-2d3ef7b63a55")
                                    {
                                        containsEXTRAHOURS = true;
                                        employeesEXTRAHOURS.Add(employeeScheduleId);
                                        exists = false;
                                        if (employeesFAULTS.Contains(employeeScheduleId))
                                        {
                                            employeesFAULTS.Remove(employeeScheduleId);
                                        }
                                    }
                                    else if (movType1 == "15fdeb65-f005-4af2-bce3-b65007b2044a" || movType1 == "537680e4-965b-4464-a75d-9571fca36bb5")
                                    {
                                        containsLATEOUTOREARLYIN = true;
                                    }
                                }
                            }

                            // Applies only after the entry window has closed. A present employee
                            // with no movement between the day-change moment and the window end is
                            // added to LATE as well as to IN or ON BREAK. For example, with the
                            // day change at 05:00, the window ending 10:00 and a first movement at
                            // 10:20, the 05:00–10:00 query is empty, so the employee is LATE.
                            if (dateTimeStopEntryHour < dateToday)
                            {
                                if (containsIN)
                                {
                                    DataTable temp = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(employeeScheduleId, dateTimeHourToChangeDay, dateTimeStopEntryHour, false);
                                    if (temp == null || temp.Rows.Count == 0)
                                    {
                                        employeesLATE.Add(employeeScheduleId);
                                        exists = false;
                                    }
                                }
                                else if (!containsEXTRAHOURS && !containsLATEOUTOREARLYIN)
                                {
                                    employeesLATEOUT.Add(employeeScheduleId);
                                    exists = false;
                                }
                            }

                            if (exists)
                            {
                                employeesOthers.Add(employeeScheduleId);
                            }
                        }
                    }
                }
            }

            // Covers employees no schedule handled: those not in any unfinished schedule, and
            // those whose entry window had not opened. Movements are read from today's midnight to
            // now. A null result adds the employee to no list, and an empty result sends them to
            // others.
            foreach (Guid id in allEmployeesId)
            {
                DataTable dataTableMovs = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(id.ToString(), DateTime.Now.Date, DateTime.Now, false);
                if (dataTableMovs != null)
                {
                    if (dataTableMovs.Rows.Count != 0)
                    {
                        // This reads the last row of the result, as the schedule branches
                        // above do.
                        string movType = dataTableMovs.Rows[dataTableMovs.Rows.Count - 1]["movimentType"].ToString();
                        DateTime date = Convert.ToDateTime(dataTableMovs.Rows[dataTableMovs.Rows.Count - 1]["date"]);
                        DateTime date2;
                        date2 = DateTime.Now;
                        DateTime dateToday2 = new DateTime(date2.Year, date2.Month, date2.Day, 0, 0, 0);
                        // Uses the same start-of-yesterday cutoff as the schedule branch. Here an
                        // old movement sends the employee to others instead of skipping them.
                        if (date < dateToday2.AddDays(-1))
                        {
                            employeesOthers.Add(id.ToString());
                        }
                        else
                        {
                            if (movType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || movType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                employeesIN.Add(id.ToString());
                                if (employeesFAULTS.Contains(id.ToString()))
                                {
                                    employeesFAULTS.Remove(id.ToString());
                                }
                            }
                            else if (movType == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                employeesONBREAK.Add(id.ToString());
                            }
                            else if (movType == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                employeesEXTRAHOURS.Add(id.ToString());
                                if (employeesFAULTS.Contains(id.ToString()))
                                {
                                    employeesFAULTS.Remove(id.ToString());
                                }
                            }
                            else
                            {
                                employeesOthers.Add(id.ToString());
                            }
                        }
                    }
                    else
                    {
                        employeesOthers.Add(id.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns, as strings, the ids of employees with no absence covering date over its whole
        /// day (00:00 to 23:59:59) and no vacation on date. Vacations are checked only when no
        /// absence was found, and the out values are discarded.
        /// </summary>
        private ArrayList RemoveEmployeesOnAbsencesOrOnVacations(DataTable employees, DateTime date, bool isento)
        {
            ArrayList temp = new ArrayList();

            for (int i = 0; i < employees.Rows.Count; i++)
            {
                string idEmployee = employees.Rows[i]["idEmployees"].ToString();

                if (!isEmployeeOnAbcence(idEmployee, date, out TimeSpan timeOfAbsenceBlock, new DateTime(date.Year, date.Month, date.Day, 0, 0, 0), new DateTime(date.Year, date.Month, date.Day, 23, 59, 59), isento) && !IsEmployeeOnVacations(idEmployee, date, out int timeOfVacationsBlock))
                {
                    temp.Add(idEmployee);
                }
            }

            return temp;
        }

        /// <summary>
        /// Returns true when any returned absence row whose reason SharedUtils.IsSystemFault
        /// rejects spans date, with both startDate and endDate inclusive. A null query result is
        /// logged and treated as not absent. timeOfAbsenceBlock is zero unless a row matches.
        /// </summary>
        public bool isEmployeeOnAbcence(string idEmployee, DateTime date, out TimeSpan timeOfAbsenceBlock, DateTime start, DateTime stop, bool isento)
        {
            DateTime auxStart = start;
            DateTime auxStop = stop;
            timeOfAbsenceBlock = new TimeSpan(0, 0, 0);

            DataTable dataTableEmployeeSchedule = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, auxStart, auxStop, date, isento, false, true);

            if (dataTableEmployeeSchedule == null)
            {
                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error quering database for the absences of the employee: " + idEmployee + " for " + date.ToString() + "!");
                return false;
            }
            else
            {
                if (dataTableEmployeeSchedule.Rows.Count == 0)
                {
                    return false;
                }

                bool exists = false;
                for (int i = 0; i < dataTableEmployeeSchedule.Rows.Count; i++)
                {
                    if (!SharedUtils.IsSystemFault(dataTableEmployeeSchedule.Rows[i]["idReason"].ToString(), false))
                    {
                        DataRow dataRow = dataTableEmployeeSchedule.Rows[i];
                        auxStart = Convert.ToDateTime(dataRow["startDate"]);
                        auxStop = Convert.ToDateTime(dataRow["endDate"]);

                        if (date >= auxStart && date <= auxStop)
                        {
                            // A row from 09:00 to 13:00 gives 4 hours. When several rows match,
                            // the last matching row's span is kept.
                            timeOfAbsenceBlock = auxStop.Subtract(auxStart);
                            exists = true;
                        }
                    }
                }
                return exists;
            }
        }

        /// <summary>
        /// Gives the scheduled work time for the employee's schedule on date, taking idSchedules,
        /// entryHour and exitHour from the first row. Both the no-schedule case and any exception
        /// give zero. The out values hasToChangeSchedule and isento are not used.
        /// </summary>
        public TimeSpan GetExpectedWorkHours(string idEmployee, DateTime date)
        {
            try
            {
                string idSchedules = "0";

                if (HasEmployeeSchedule(idEmployee, date, out DataTable dataTableEmployeeSchedule, out bool hasToChangeSchedule, out bool isento))
                {
                    idSchedules = dataTableEmployeeSchedule.Rows[0]["idSchedules"].ToString();

                    DateTime entryHour = Convert.ToDateTime(dataTableEmployeeSchedule.Rows[0]["entryHour"]);
                    DateTime exitHour = Convert.ToDateTime(dataTableEmployeeSchedule.Rows[0]["exitHour"]);

                    return CalculateScheduleWorkDuration(exitHour, entryHour, idSchedules);
                }
                else
                {
                    return new TimeSpan(0, 0, 0);
                }
            }
            catch (Exception e)
            {
                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error GetExpectedWorkHours - Application Core!", e);
                return new TimeSpan(0, 0, 0);
            }
        }

        /// <summary>
        /// Returns exit minus entry at minute precision, minus every break duration for the
        /// schedule. Seconds are dropped, so 09:00:45 counts as 09:00. For example, entry 09:00,
        /// exit 18:00 and one 01:00 break give 8 hours. Entry 22:00 with exit 06:00 gives a
        /// negative value.
        /// </summary>
        public TimeSpan CalculateScheduleWorkDuration(DateTime exitHour, DateTime entryHour, string idSchedule)
        {
            // TimeSpan.MinValue is what the caller gets when the breaks lookup returns null. When
            // an exception occurs while reading breaks, the caller gets the value computed up to
            // that point.
            TimeSpan expectedWorkHours = TimeSpan.MinValue;
            DateTime dateTimeExitHour = new DateTime(1, 1, 1, exitHour.Hour, exitHour.Minute, 0);
            DateTime dateTimeEntryHour = new DateTime(1, 1, 1, entryHour.Hour, entryHour.Minute, 0);

            DataTable dataTableGetSchedulesBreaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);

            if (dataTableGetSchedulesBreaks != null)
            {
                // Calculating Work Hours
                try
                {
                    expectedWorkHours = dateTimeExitHour - dateTimeEntryHour;

                    for (int i = 0; i < dataTableGetSchedulesBreaks.Rows.Count; i++)
                    {
                        // The duration column is read as a DateTime and only its hours and minutes
                        // count, so 00:45:30 subtracts 45 minutes.
                        TimeSpan duration = TimeSpan.Parse(Convert.ToDateTime(dataTableGetSchedulesBreaks.Rows[i]["duration"]).ToString("HH:mm"));
                        expectedWorkHours -= duration;
                    }

                    return expectedWorkHours;
                }
                catch (Exception e)
                {
                    Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error calculating efective work Hours adding Schedule...", e);
                }
                return expectedWorkHours;
            }
            else
            {
                Log.Fatal("ERROR GETTING SCHEDULE BREAKS!!!");
                return expectedWorkHours;
            }
        }
    }
}
