/*
 * Chooses the typology to record for an employee's new or edited clock punch. It compares the
 * punch time with the windows of the employee's schedule and with the typology of the most recent
 * movement in lastMovement. Each path that returns true makes exactly one call: AddMovement to
 * insert a row, or UpdateMovement to change one, picked by the update flag. Unrecognised
 * typologies, and punches rejected under the fixed-hour parameter, are logged through
 * AddLogInformation and return false with nothing written. Two parameters from
 * _logic.Parameters.ParametersDto steer the choice: ScheduleEntryAndExitHourFixed moves inserted
 * punches onto the schedule's entry or exit hour, and TypologyExtraHoursOnlyOnDaysWithoutSchedule
 * replaces the efbee471/537680e4 pair with 47dbbf47/15fdeb65. Days without a schedule, vacation
 * days and holidays skip the window logic and use a short fallback keyed only on the last
 * typology.
 */
using System;
using System.Data;
using time.track.utils;
using static time.track.utils.Shared;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Returns true when a movement was written and false when it was skipped. schedule must
        /// not be null, because its EmployeeHasSchedule is read first. When lastMovement has rows,
        /// it must have a "movimentType" column on every path and a "date" column on the scheduled
        /// path, and only row 0 is read, so the caller's row order decides which movement counts as
        /// the last one. nameEmployee, idDevice, workCode and tnaEvent reach only AddMovement.
        /// UpdateMovement receives just the punch time, employee id, typology, schedule and
        /// reasonDto.
        /// </summary>
        private bool ProccessAutomaticAnalyseMovements (time.track.logic.Dtos.ScheduleDto schedule, bool isEmployeeOnVacations, bool isHoliday, string idEmployees, DateTime movementDate, System.Data.DataTable lastMovement, bool update, string nameEmployee, string idDevice, string workCode, int tnaEvent, time.track.logic.Dtos.ReasonDto reasonDto)
        {
            // All three conditions must hold for the schedule-window logic to run. Every path
            // inside this block ends in a return, so the fallback after it is reached only when
            // the employee has no schedule, is on vacation, or the day is a holiday.
            if (schedule.EmployeeHasSchedule && !isEmployeeOnVacations && !isHoliday)
            {
                // Every debug line in this method is prefixed with ClientId and a space when
                // ClientId is non-empty, and with nothing otherwise, so messages from different
                // clients can be told apart in one log.
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + " Employee has Schedule");
                // With no previous movement, the punch becomes a 47dbbf47 movement. This happens
                // whatever the time of day and whether or not schedule.Isento is set, because
                // neither is examined before this branch returns.
                if (lastMovement.Rows.Count == 0)
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "if (lastMov.Rows.Count == 0)");
                    if (update)
                    {
                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                        // The update path passes the raw punch time. The fixed-hour parameter is
                        // not consulted on the first punch.
                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                    }
                    else
                    {
                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                        // Arguments follow AddMovement's order: the schedule id as text, the
                        // typology, the device, an empty string, a description built from the name
                        // and movementDate.ToString() in the current culture's format, then
                        // workCode, tnaEvent, reasonDto and a trailing empty string.
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                    }
                    // Returning here keeps the previous-movement lookup below from running against
                    // an empty table, where Rows[0] would throw.
                    return true;
                }
                else
                {
                    // From here on, the previous movement's typology, and in most branches also
                    // its time, decide the new typology.
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "employee has moviments");
                    // A DBNull in movimentType turns into an empty string through ToString. No
                    // comparison below matches an empty string, so such a row reaches one of the
                    // UNABLE TO IDENTIFY branches and returns false.
                    string typology = lastMovement.Rows[0]["movimentType"].ToString();
                    // movimentDate is the time of the previous movement, while movementDate is the
                    // new punch. Only the non-Isento window checks read movimentDate, to tell
                    // whether the previous movement fell inside the entry window or after its
                    // start.
                    DateTime movimentDate = Convert.ToDateTime(lastMovement.Rows[0]["date"]);
                    // The query covers one second after the punch up to schedule.EndOfDay, with
                    // false as the last argument. It runs before the Isento test, so it executes
                    // on every path that has a previous movement, even when its result is not
                    // used.
                    var lastMovementWithWorkCode = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, movementDate.AddSeconds(1), schedule.EndOfDay, false);
                    // Because of the null-conditional operator, a null result makes the comparison
                    // null == 0, which is false. Only a non-null table with zero rows sets this
                    // flag. The flag is read only in the breakOUT branches of the entry window and
                    // of the gap between the entry and exit windows.
                    bool isBreakAvaiable = lastMovementWithWorkCode?.Rows.Count == 0;
                    // When Isento is set, the schedule windows are ignored: only the last typology
                    // decides, and the punch is always stamped at movementDate.
                    if (schedule.Isento)
                    {
                        // A previous 47dbbf47, e1129b5a or efbee471 leads to 15fdeb65. For
                        // example, a 47dbbf47 at 09:00 followed by a punch at 14:00 records
                        // 15fdeb65 at 14:00, with no window check.
                        if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                        {
                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                            if (update)
                            {
                                UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                            }
                            else
                            {
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                            }
                            return true;
                        }
                        else if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a" || typology == "0570cc01-35b1-4060-a64b-dc047fcb5276" || typology == "537680e4-965b-4464-a75d-9571fca36bb5")

                        {
                            // A previous 15fdeb65, 0570cc01 or 537680e4 leads back to 47dbbf47, so
                            // under Isento the movements alternate between these two typologies.
                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                            if (update)
                            {
                                UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                            }
                            else
                            {
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                            }
                            return true;
                        }
                        else
                        {
                            // Any other typology, including an empty one, is logged at level 1
                            // together with the employee id. Nothing is written and the caller
                            // gets false.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 1773 . " + idEmployees, 1);
                            return false;
                        }
                    }
                    else
                    {
                        // The non-Isento path splits the punch time into five consecutive ranges:
                        // before StartEntryHourDate, the entry window with both ends inclusive,
                        // the gap before StartExitHourDate, the exit window with both ends
                        // inclusive, and after StopExitHourDate. Each range excludes the ones
                        // before it, so exactly one range is always taken. Example with
                        // 08:00/09:30/17:00/18:30: 07:45 is before, 09:30 is entry, 12:00 is the
                        // gap, 17:00 is exit and 19:00 is after.
                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "have schedule");
                        // In the range before the entry window, the fixed-hour parameter is not
                        // consulted, so every write uses the punch time.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            // A previous 47dbbf47 or e1129b5a before the entry window leads to
                            // 15fdeb65. For example, 47dbbf47 at 06:00 followed by a punch at
                            // 07:30, with StartEntryHourDate at 08:00, records 15fdeb65 at 07:30.
                            if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " work IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                }
                                return true;
                            }
                            else if (SharedUtils.IsExitMovement(typology, false))
                            {
                                // This branch runs when SharedUtils.IsExitMovement(typology,
                                // false) returns true. It is tested before the efbee471 comparison
                                // below, so any typology that IsExitMovement accepts is handled
                                // here and never reaches that comparison.
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    // The parameter picks the typology: true writes 47dbbf47 and
                                    // false writes efbee471. The insert path below makes the same
                                    // choice.
                                    UpdateMovement(movementDate, idEmployees, _logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule ? "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" : "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), _logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule ? "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" : "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                }
                                return true;
                            }
                            else if (typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // After a previous efbee471, the punch closes that period. The
                                // close typology follows
                                // TypologyExtraHoursOnlyOnDaysWithoutSchedule: 15fdeb65 when true,
                                // 537680e4 when false.
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                // A typology not matched by the three tests above is logged at
                                // level 1 and rejected without writing.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 1802 . " + idEmployees, 1);
                                return false;
                            }
                        }

                        else if (schedule.StartEntryHourDate <= movementDate && movementDate <= schedule.StopEntryHourDate)
                        {
                            // Inside the entry window with a previous 47dbbf47 or e1129b5a, the
                            // outcome depends on whether that previous movement was also inside
                            // the entry window.
                            if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                // Both punches falling inside the entry window is the case of a
                                // second punch during the entry period. Example with an
                                // 08:00–09:30 window: a 47dbbf47 at 08:10 followed by a punch at
                                // 08:40 enters this branch.
                                if (schedule.StartEntryHourDate <= movimentDate && movimentDate <= schedule.StopEntryHourDate)
                                {
                                    // Without fixed hours, the second punch becomes a breakOUT.
                                    // With fixed hours, control falls past this block to the
                                    // rejection below.
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");

                                            // isBreakAvaiable true writes 15fdeb65 and false
                                            // writes 0570cc01. The insert path below makes the
                                            // same choice.
                                            if (isBreakAvaiable)
                                            {
                                                UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                            }
                                            else
                                            {
                                                UpdateMovement(movementDate, idEmployees, "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            if (isBreakAvaiable)
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                            }
                                            else
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                            }
                                            // The extra level-1 log line is written only on the
                                            // insert path, after either typology has been added.
                                            AddLogInformation("Break, out of break time." + idEmployees, 1);
                                        }
                                        return true;
                                    }

                                    // Reached only when ScheduleEntryAndExitHourFixed is true. The
                                    // punch is logged at level -1 with the employee id and
                                    // dropped, and false tells the caller nothing was stored.
                                    AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                    return false;
                                }
                                else if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    // The previous movement was outside the entry window,
                                    // typically from an earlier day or before the window opened,
                                    // so the punch starts a fresh 47dbbf47. With fixed hours, an
                                    // insert is stamped at schedule.EntryHourDate, and that same
                                    // time appears in the description. An update still passes
                                    // movementDate.
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }

                                }
                                else
                                {
                                    // Without fixed hours, the 47dbbf47 movement keeps the real
                                    // punch time on both the update and the insert path.
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }

                                return true;
                            }
                            else if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a" || typology == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // A previous 15fdeb65 or 537680e4 inside the entry window leads to
                                // 47dbbf47, whatever time the previous movement had. With fixed
                                // hours, the insert is moved onto EntryHourDate. For example, a
                                // punch at 08:12 with EntryHourDate at 08:00 is stored at 08:00.
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }

                                return true;
                            }
                            else if (typology == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                // After a previous 0570cc01, the answer depends on whether that
                                // movement was itself inside the entry window. If it was, the
                                // punch ends the break, or is rejected under fixed hours. If not,
                                // the punch starts a new 47dbbf47.
                                if (schedule.StartEntryHourDate <= movimentDate && movimentDate <= schedule.StopEntryHourDate)
                                {
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                            // Inside the entry window without fixed hours, a
                                            // 0570cc01 is followed by e1129b5a at the punch time.
                                            // The insert path's description reads Schedule IN.
                                            UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                        return true;
                                    }
                                    else
                                    {
                                        // Under fixed hours, this case writes two log lines, one
                                        // at level -1 and one at level 1, and records nothing.
                                        AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                        AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 1871 . " + idEmployees, 1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    // The previous 0570cc01 lies outside the entry window, so the
                                    // punch is treated as a new 47dbbf47. Fixed hours move an
                                    // insert onto EntryHourDate, as in the branches above.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }

                                    return true;
                                }
                            }
                            else if (typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // A previous efbee471 inside the entry window is closed with
                                // 15fdeb65. Unlike the other extra-hours closes,
                                // TypologyExtraHoursOnlyOnDaysWithoutSchedule is not consulted
                                // here. With fixed hours, the insert is stamped at EntryHourDate.
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }

                                return true;
                            }
                            else
                            {
                                // Typologies outside the four groups tested in the entry window
                                // are logged at level 1 and rejected.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 1871 . " + idEmployees, 1);
                                return false;
                            }
                        }

                        else if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            // Between the entry and exit windows, a previous 47dbbf47, e1129b5a or
                            // efbee471 makes the punch a breakOUT. For example, with
                            // StopEntryHourDate at 09:30 and StartExitHourDate at 17:00, a punch
                            // at 12:00 after a 47dbbf47 writes 15fdeb65 when isBreakAvaiable is
                            // true and 0570cc01 otherwise.
                            if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53" || typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                    if (isBreakAvaiable)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                    if (isBreakAvaiable)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice, string.Empty, "Employee -" + nameEmployee + " Break OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }

                                }
                                return true;
                            }
                            else if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a" || typology == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // A previous 15fdeb65 or 537680e4 in this gap leads back to
                                // 47dbbf47 at the punch time. No parameter is consulted in this
                                // range.
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                }

                                return true;
                            }
                            else if (typology == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                // Only the lower bound is checked here. A previous 0570cc01 at or
                                // after StartEntryHourDate is closed with e1129b5a. An older one,
                                // such as a break left open before the entry window, makes the
                                // punch a new 47dbbf47.
                                if (schedule.StartEntryHourDate <= movimentDate)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                        UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Break IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");

                                    }
                                    return true;
                                }
                            }
                            else
                            {
                                // Unmatched typologies in the gap between the windows are logged
                                // at level 1 and rejected.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 1925 . " + idEmployees, 1);
                                return false;
                            }
                        }

                        else if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // Inside the exit window, a previous 47dbbf47 or e1129b5a is always
                            // followed by 15fdeb65. Whether the previous movement came before
                            // StartEntryHourDate does not change the typology. Only the fixed-hour
                            // parameter changes the stored time.
                            if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                if (schedule.StartEntryHourDate <= movimentDate)
                                {
                                    // With fixed hours, an insert is stamped at
                                    // schedule.ExitHourDate, and that same time appears in the
                                    // description. For example, a punch at 17:20 with ExitHourDate
                                    // at 17:00 is stored at 17:00. An update still passes
                                    // movementDate.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }

                                    return true;
                                }
                                else
                                {
                                    // The previous movement was before StartEntryHourDate, and
                                    // this path writes the same calls as the one above: 15fdeb65,
                                    // shifted to ExitHourDate on insert when hours are fixed.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }

                                    return true;
                                }
                            }
                            else if (typology == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                // A previous 0570cc01 inside the exit window is closed with
                                // e1129b5a, without checking when it started. With fixed hours,
                                // the insert is stamped at ExitHourDate.
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }

                                return true;
                            }
                            else if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a" || typology == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // When the previous 15fdeb65 or 537680e4 is at or after
                                // StartEntryHourDate, a punch in the exit window opens an
                                // extra-hours period. When it is older, the punch is recorded as
                                // 15fdeb65 instead.
                                if (schedule.StartEntryHourDate <= movimentDate)
                                {
                                    // The two typologies are separated here because only 15fdeb65
                                    // is subject to the fixed-hour rejection. A previous 537680e4
                                    // always opens extra hours.
                                    if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a")
                                    {
                                        // Without fixed hours, a 15fdeb65 followed by another
                                        // punch in the exit window starts extra hours. The
                                        // typology follows
                                        // TypologyExtraHoursOnlyOnDaysWithoutSchedule: 47dbbf47
                                        // when true, efbee471 when false.
                                        if(!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                        {
                                            if (update)
                                            {
                                                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                                {
                                                    UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                                }
                                                else
                                                {
                                                    UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                                }
                                            }
                                            else
                                            {
                                                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                                {
                                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                                }
                                                else
                                                {
                                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                                }
                                            }

                                            return true;
                                        }
                                        else
                                        {
                                            // With fixed hours, a punch after an exit in the exit
                                            // window is logged at level -1 and ignored, and false
                                            // is returned without writing.
                                            AddLogInformation("Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already exit and can entry on the schedule entry hour. Employee(" + idEmployees + ")", -1);
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // Here the previous typology is 537680e4, and extra hours
                                        // are reopened with the same parameter-driven choice
                                        // between 47dbbf47 and efbee471. Fixed hours are not
                                        // checked.
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                            if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                            }
                                            else
                                            {
                                                UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                            if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                            }
                                            else
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                            }
                                        }

                                        return true;
                                    }
                                }
                                else
                                {
                                    // The previous 15fdeb65 or 537680e4 is older than
                                    // StartEntryHourDate, for example from an earlier day. The
                                    // punch becomes 15fdeb65, stamped at ExitHourDate on insert
                                    // under fixed hours.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }

                                    return true;
                                }

                            }
                            else if (typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // A previous efbee471 at or after StartEntryHourDate is closed.
                                // The close typology is 15fdeb65 when
                                // TypologyExtraHoursOnlyOnDaysWithoutSchedule is true and 537680e4
                                // when it is false, always at the punch time.
                                if (schedule.StartEntryHourDate <= movimentDate)
                                {
                                    if (update)
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " extra hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");

                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " extra hours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");

                                        }
                                    }

                                    return true;
                                }
                                else
                                {
                                    // An efbee471 older than StartEntryHourDate is not closed as
                                    // extra hours. The punch is recorded as 15fdeb65 instead,
                                    // moved to ExitHourDate on insert under fixed hours.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");

                                        }
                                    }

                                    return true;
                                }
                            }
                            else
                            {
                                // Unmatched typologies in the exit window are logged at level 1
                                // and rejected.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 2215 . " + idEmployees, 1);
                                return false;
                            }
                        }

                        else if (movementDate > schedule.StopExitHourDate)
                        {
                            // After the exit window, the fixed-hour parameter is never consulted,
                            // so every write in this range uses the punch time. A previous
                            // 47dbbf47 or e1129b5a is closed with 15fdeb65. For example, a
                            // 47dbbf47 at 08:00 followed by a punch at 19:00, with
                            // StopExitHourDate at 18:30, records 15fdeb65 at 19:00.
                            if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                }

                                return true;
                            }
                            else if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a" || typology == "0570cc01-35b1-4060-a64b-dc047fcb5276" || typology == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // Any closed or break state (15fdeb65, 0570cc01 or 537680e4) after
                                // the exit window opens extra hours. The typology is 47dbbf47 when
                                // TypologyExtraHoursOnlyOnDaysWithoutSchedule is true and efbee471
                                // when it is false.
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }

                                return true;
                            }
                            else if (typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // A previous efbee471 is closed with 15fdeb65 or 537680e4,
                                // following the same parameter as the opening branch above.
                                if (update)
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                                    }
                                }

                                return true;
                            }
                            else
                            {
                                // Unmatched typologies after the exit window are logged at level 1
                                // and rejected.
                                AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 2047 . " + idEmployees, 1);
                                return false;
                            }
                        }
                    }
                }
            }

            // Fallback for days without a schedule, vacation days and holidays. Neither parameter
            // is read here, so the efbee471/537680e4 pair is used even when
            // TypologyExtraHoursOnlyOnDaysWithoutSchedule is true. With no previous movement, the
            // punch opens with efbee471.
            if (lastMovement.Rows.Count == 0)
            {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                if (update)
                {
                    UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                }
                else
                {
                    // schedule.IdSchedules is still passed as text, so schedule must be non-null
                    // here too, even though it may carry no schedule.
                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                }

                return true;
            }
            else
            {
                // Only the typology is read in this path, so rows in this path need no "date"
                // column, and no break lookup runs.
                string typology = lastMovement.Rows[0]["movimentType"].ToString();
                // A previous 47dbbf47 or e1129b5a, possibly left open from a scheduled day, is
                // closed with 15fdeb65 rather than with an extra-hours close.
                if (typology == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce" || typology == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                    if (update)
                    {
                        UpdateMovement(movementDate, idEmployees, "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                    }
                    else
                    {
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, string.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                    }

                    return true;
                }
                else if (typology == "efbee471-0088-4938-b963-2d3ef7b63a55")
                {
                    // A previous efbee471 is closed with 537680e4. For example, an efbee471 at
                    // 10:00 on a holiday followed by a punch at 15:00 records 537680e4 at 15:00.
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                    if (update)
                    {
                        UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                    }
                    else
                    {
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS OUT  on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                    }

                    return true;
                }
                else if (typology == "15fdeb65-f005-4af2-bce3-b65007b2044a" || typology == "0570cc01-35b1-4060-a64b-dc047fcb5276" || typology == "537680e4-965b-4464-a75d-9571fca36bb5")
                {
                    // After any closing or break typology, the next punch opens a new efbee471
                    // period. Across a run of punches on such a day, efbee471 and 537680e4
                    // therefore alternate.
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                    if (update)
                    {
                        UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                    }
                    else
                    {
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, string.Empty, "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate.ToString(), workCode, tnaEvent, reasonDto, "");
                    }

                    return true;
                }
                else
                {
                    // Any other typology, including an empty one from a DBNull cell, is logged at
                    // level 1 and the method returns false without writing.
                    AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typology + ") line 2779 . " + idEmployees, 1);
                    return false;
                }
            }
        }
    }
}
