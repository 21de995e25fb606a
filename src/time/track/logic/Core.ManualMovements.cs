/*
 * Turns one manually entered clock event into one stored movement: it picks one of six type ids,
 * then calls AddMovement for a new row or UpdateMovement for an existing one. On a scheduled
 * working day the pick depends on attState, on which of five intervals around the entry and exit
 * windows holds the event time, on the type and date in the first row of lastMovement, and on two
 * parameters read through _logic. Cases these rules leave open, and every unscheduled, vacation or
 * holiday event, go to a fallback that uses only attState and the earlier type. Barring
 * exceptions, a call ends with one write and true or with no write and false.
 */
using System;
using System.Data;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {

        #region MOVIMENTS

        /// <summary>
        /// Classifies one manually entered clock event and writes it as one movement, by
        /// AddMovement when update is false or by UpdateMovement when it is true. Types are named
        /// below by the first block of their id. In the debug tags they mostly pair up as: 47dbbf47
        /// with scheduleIN, 15fdeb65 with scheduleOUT, e1129b5a with breakIN, 0570cc01 with
        /// breakOUT, efbee471 with extraHoursIN and 537680e4 with extraHoursOUT. Returns true when
        /// a write was issued and false when the event was ignored or could not be classified. The
        /// results of AddMovement and UpdateMovement are not checked here. enrollNumber is read
        /// only by the closing debug line.
        /// </summary>
        private bool ProccessManualMovements(ScheduleDto schedule, bool isEmployeeOnVacations, bool isHoliday, string idEmployees, DateTime movementDate, DataTable lastMovement,
            bool update, string nameEmployee, string idDevice, string workCode, int tnaEvent, int attState,
            int enrollNumber, ReasonDto reasonDto)
        {
            // The scheduled rules apply only when all three conditions hold. Vacation or a holiday
            // sends even a scheduled employee to the fallback after this block. The fallback never
            // looks at the time windows or at TypologyExtraHoursOnlyOnDaysWithoutSchedule.
            // schedule is dereferenced here and on the fallback too, where IdSchedules is still
            // passed to AddMovement, so it must not be null even when EmployeeHasSchedule is
            // false. lastMovement must not be null either.
            if (schedule.EmployeeHasSchedule && !isEmployeeOnVacations && !isHoliday)
            {
                // The client id and a space are prefixed only when ClientId is non-empty. Every
                // debug line in this method uses the same prefix.
                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + " Employee has Schedule");
                // isInUnJustGetOut is true only when the lookup from one second after movementDate
                // up to schedule.EndOfDay returns a table with zero rows. Starting one second
                // later keeps a row stamped at exactly movementDate out of the window. If the
                // lookup returns null, the null-conditional makes the comparison null == 0, which
                // is false, so a null result is treated like "later movements exist". The value is
                // used only by the between-windows exit with no earlier movement.
                var isInUnJustGetOut = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployees, movementDate.AddSeconds(1), schedule.EndOfDay, false)
                    ?.Rows.Count == 0;
                // With no earlier movement, the type depends only on attState and on where
                // movementDate falls among the windows. The five tests below cover every time only
                // when StartEntryHourDate ≤ StopEntryHourDate ≤ StartExitHourDate ≤
                // StopExitHourDate. For example, with entry window 08:30–09:30 and exit window
                // 17:30–18:30: 08:00 is before entry, 09:00 in entry, 12:00 between, 18:00 in exit
                // and 19:00 after exit.
                if (lastMovement.Rows.Count == 0)
                {
                    // This debug line is written before attState is read, so it also appears for
                    // calls whose attState lies outside 0 to 3. Such calls skip both blocks below
                    // and reach the fallback with no earlier movement. There they match neither 0
                    // nor 1 and end with false, with no write. The classification never inspects
                    // reasonDto, nameEmployee or idDevice. They are only handed on to the write
                    // calls or used in log and description text.
                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "if (lastMov.Rows.Count == 0)");
                    // attState 0 and 2 follow the entry rules, and 1 and 3 the exit rules. Any
                    // other value matches neither block and continues to the fallback after the
                    // schedule block.
                    if (attState == 0 || attState == 2)
                    {
                        //ENTRY SCHEDULE
                        if (schedule.Isento)
                        {
                            // For an Isento schedule the windows are not consulted. Every
                            // entry-path event is stored as 47dbbf47 at the clocked time, whatever
                            // the hour.
                            if (update)
                            {
                                // Each debug tag in this method is logged before its write call. A
                                // scheduleIN line therefore shows which rule was chosen even if
                                // the following UpdateMovement or AddMovement throws and the call
                                // never returns true. The tag text is the same in update and
                                // insert mode, so the debug log alone does not show which of the
                                // two write calls ran.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                // An update passes only the date, type, schedule and reason.
                                // Device, work code, tnaEvent, name and description are supplied
                                // only on insert.
                                UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce",
                                schedule, reasonDto);
                            }
                            else
                            {
                                // The choice between insert and update depends only on the update
                                // argument. This method never checks, before calling AddMovement,
                                // whether a row for the same event already exists.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                // Every insert in this method passes its arguments in one order:
                                // time, employee id, name, schedule id as text, type id, device,
                                // an empty string, a description, work code, tnaEvent and reason.
                                // The description joins text with movementDate through DateTime's
                                // default formatting, so the way the time is written follows the
                                // current culture.
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                    "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                    "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate
                                    , workCode, tnaEvent, reasonDto);
                            }

                            // Each classified branch returns right after its single write, so one
                            // call never produces more than one movement.
                            return true;
                        }
                        // An event before the entry window opens counts as extra time. For
                        // example, 07:50 against an 08:30 window start is typed by the flag.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            //EXTRA HOURS
                            if (update)
                            {
                                // The extraHoursIN tag is logged before the flag is tested. It
                                // names the rule that fired even when the flag makes the stored
                                // type the ordinary entry 47dbbf47, so the debug log does not show
                                // which of the two types was written.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                // With TypologyExtraHoursOnlyOnDaysWithoutSchedule set, extra time
                                // on a scheduled day is stored with the ordinary type, 47dbbf47
                                // for entries and 15fdeb65 for exits. With the flag cleared it
                                // gets efbee471 or 537680e4. The same pairing is repeated in every
                                // flag test of the scheduled rules.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    // Example: with an entry window of 08:30–09:30 and the flag
                                    // set, an update of a 07:50 event rewrites it as 47dbbf47 at
                                    // 07:50. An 08:45 arrival gets the same type, so on a
                                    // scheduled day the type alone no longer separates the early
                                    // arrival from a punctual one.
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    // The flag is read from _logic.Parameters.ParametersDto at the
                                    // moment of each test, not once per call, and the insert
                                    // branch below reads it again. With the flag cleared, the same
                                    // 07:50 update becomes efbee471 at 07:50.
                                    UpdateMovement(movementDate, idEmployees,
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                }
                            }
                            else
                            {
                                // In insert mode the tag again comes before the flag test. The
                                // description written below reads ExtraHours IN for both flag
                                // outcomes, so neither the tag nor the description shows the
                                // stored type. Only the type id argument does.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    // With the flag set, a 07:50 insert is stored as 47dbbf47 at
                                    // 07:50. The fixed-hour parameter is not read in this branch,
                                    // so even with it set the row is not moved to EntryHourDate.
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    // With the flag cleared, the same 07:50 insert becomes
                                    // efbee471. Early arrivals of any length are treated alike:
                                    // 05:00 and 08:29:59 both pass the strict less-than test
                                    // against an 08:30 StartEntryHourDate.
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // Both flag outcomes and both modes share this return. True tells the
                            // caller only that one write call was made, not which type id it
                            // carried or whether the write succeeded.
                            return true;
                        }
                        else if (schedule.StartEntryHourDate <= movementDate &&
                                 movementDate <= schedule.StopEntryHourDate)
                        {
                            //SCHEDULE IN  
                            if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                            {
                                // The fixed-hour parameter changes only the timestamp of an
                                // insert. AddMovement gets schedule.EntryHourDate instead of the
                                // clocked time, so an arrival at 08:47 inside an 08:30–09:30 entry
                                // window is stored at the schedule's entry hour. UpdateMovement
                                // still receives movementDate, so an updated row keeps the clocked
                                // time.
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    // The description also uses EntryHourDate, so it shows the
                                    // stored time and not the clocked one.
                                    AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule IN on date: " + schedule.EntryHourDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            else
                            {
                                // Without the fixed-hour parameter, insert and update both keep
                                // the clocked time, and the entry window only selects the 47dbbf47
                                // type. The flag is not read anywhere in this entry-window branch,
                                // so an on-time arrival is never typed as extra time.
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    // Example: an 08:47 arrival against 08:30–09:30 is inserted as
                                    // 47dbbf47 at 08:47 and described as Schedule IN at that time.
                                    // Both window bounds are inclusive, so arrivals at exactly
                                    // 08:30:00 and 09:30:00 also land here and not in the
                                    // extra-time or late-arrival branches.
                                    AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // This return covers both parameter settings and both modes. In the
                            // entry window with no earlier movement, the event is always written
                            // and never rejected.
                            return true;
                        }
                        else if (movementDate > schedule.StopEntryHourDate &&
                                 movementDate < schedule.StartExitHourDate)
                        {
                            //SCHEDULE IN
                            if (update)
                            {
                                // With no earlier movement, a late arrival between the windows is
                                // a plain 47dbbf47 entry at the clocked time. For example, 10:15
                                // after a 09:30 window end is stored as an entry at 10:15. The
                                // fixed-hour parameter is not consulted here.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                // Boundary trace: an event at exactly 09:30 already matched the
                                // inclusive entry-window test, so this branch starts just after
                                // StopEntryHourDate. DateTime comparisons use ticks only and
                                // ignore Kind. They also include the date part, so a window dated
                                // on another day never contains movementDate.
                                UpdateMovement(movementDate, idEmployees,
                                    "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                // An event at exactly StartExitHourDate fails the strict test
                                // above and goes to the exit-window branch next. An entry-path
                                // event at 17:30:00 therefore counts as exit-window time, not as a
                                // late arrival.
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                    "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                    "Employee -" + nameEmployee + " schedule IN on date: " + movementDate
                                    , workCode, tnaEvent, reasonDto);

                            }
                            // No debug text separates this late arrival from an on-time entry.
                            // Both log scheduleIN and both store 47dbbf47, so a 10:15 arrival and
                            // an 08:45 arrival look the same by type.
                            return true;
                        }
                        else if (schedule.StartExitHourDate <= movementDate &&
                                 movementDate <= schedule.StopExitHourDate)
                        {
                            //EXTRA HOURS => Forgot to clock in morning or closed day
                            if (update)
                            {
                                // An entry that arrives only in the exit window with nothing
                                // before it gets the same flag typing as extra time before the
                                // entry window.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                // Example: an entry-path event at 17:45 inside 17:30–18:30 with no
                                // earlier row is updated to 47dbbf47 when the flag is set and to
                                // efbee471 when it is cleared. The fixed-hour parameter is not
                                // read here, so EntryHourDate is never used for this case.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                // The insert repeats the update's flag test. With the flag
                                // cleared, the 17:45 example is inserted as efbee471 at 17:45 and
                                // described as ExtraHours IN, with idDevice, workCode and tnaEvent
                                // passed on.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // As in every entry-path branch, the isInUnJustGetOut value computed
                            // earlier is not read here. Only the exit path between the windows,
                            // with no earlier movement, consults it.
                            return true;
                        }
                        else if (movementDate > schedule.StopExitHourDate)
                        {
                            //EXTRA HOURS
                            if (update)
                            {
                                // Entries after the exit window closes follow the same flag rule
                                // as the other extra-time entries.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                // Example: 19:00 after an 18:30 window end, with no earlier row,
                                // gives 47dbbf47 at 19:00 with the flag set and efbee471 with it
                                // cleared. Nothing limits the time to schedule.EndOfDay, which
                                // this method uses only as the upper bound of the one lookup.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                    "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                // The insert variant checks the flag again. With the flag cleared,
                                // the 19:00 example is inserted as efbee471 at 19:00, and its
                                // description reads ExtraHours IN whichever type is chosen.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " ExtraHours IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // If the windows are out of order and none of the five tests above
                            // matched, control leaves the schedule block. With no earlier
                            // movement, the fallback then writes efbee471 for attState 0 and
                            // writes nothing for attState 2, because it handles only 0 and 1.
                            return true;
                        }
                    }
                    else if (attState == 1 || attState == 3)
                    {
                        //EXIT SCHEDULE
                        if (schedule.Isento)
                        {
                            // Isento exits with no earlier movement are always 15fdeb65 at the
                            // clocked time.
                            if (update)
                            {
                                // Unlike the non-Isento exit path, this branch does not consult
                                // isInUnJustGetOut. An Isento exit with no earlier row is
                                // therefore never stored as 0570cc01, even when later rows exist
                                // that day.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                UpdateMovement(movementDate, idEmployees,
                                    "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                // Isento inserts are described as SCHEDULE OUT in capitals. The
                                // description is text built here, and this method never reads it
                                // back when it classifies later events. Classification uses only
                                // the movimentType and date columns.
                                AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                    "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                    "Employee -" + nameEmployee + " SCHEDULE OUT on date: " + movementDate
                                    , workCode, tnaEvent, reasonDto);
                            }
                            // The Isento test comes before every window test, so an Isento
                            // schedule's windows are never read on the exit path either. Neither
                            // parameter is read on this path.
                            return true;
                        }
                        // An exit before the entry window with no earlier movement is extra time
                        // leaving. It is 15fdeb65 with the flag set and 537680e4 otherwise.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            //EXTRA HOURS
                            if (update)
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                // Example: an exit at 07:40 before an 08:30 window start, with no
                                // earlier row, gives 15fdeb65 at 07:40 with the flag set and
                                // 537680e4 with it cleared. The fixed-hour parameter is not read
                                // here, so ExitHourDate is never used in place of the clocked
                                // time.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                // The insert repeats the update's flag choice and describes the
                                // row as Extra Hours OUT for both outcomes.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // An exit before the entry window with no earlier row never becomes a
                            // break exit. With no earlier movement, 0570cc01 can come only from
                            // the between-windows branch.
                            return true;
                        }
                        // An exit inside the entry window with no earlier entry is typed like the
                        // extra-time exits, 15fdeb65 or 537680e4 by the flag. It is not treated as
                        // a break.
                        if (schedule.StartEntryHourDate <= movementDate &&
                            movementDate <= schedule.StopEntryHourDate)
                        {
                            // SCHEDULE OUT
                            if (update)
                            {
                                // Example: an exit at 09:00 inside 08:30–09:30 with nothing before
                                // it and the flag cleared becomes 537680e4 at 09:00. The
                                // fixed-hour parameter is not read here, although it changes
                                // entry-window inserts on the entry side.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                // With the flag set, the insert is 15fdeb65, the type that an exit
                                // in the exit window also gets. The row then cannot be told apart
                                // by type from an on-time exit.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // Both outcomes of this branch log extraHoursOUT, as the before-window
                            // branch does. The debug log therefore does not show whether the exit
                            // fell before or inside the entry window.
                            return true;
                        }
                        // The strict bounds leave exactly 09:30 and exactly 17:30 to the
                        // neighbouring inclusive window tests. Only times strictly between the
                        // windows reach the lookup-based choice below.
                        if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            //BREAK
                            if (update)
                            {
                                // The breakOUT tag is logged before isInUnJustGetOut is tested. It
                                // therefore appears for both outcomes, including the one that
                                // stores the schedule exit 15fdeb65.
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                // For example, an exit at 12:30 with a later row at 13:30 is
                                // stored as 0570cc01. With no rows after 12:30 it is stored as
                                // 15fdeb65, the day's schedule exit. When the lookup returned
                                // null, this test is false and the exit becomes 0570cc01.
                                if (isInUnJustGetOut)
                                {
                                    // Only the lookup's row count is used. The types and times of
                                    // the later rows play no part, so a later exit counts the same
                                    // as a later entry.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto); //OUT
                                }
                                else
                                {
                                    // The result depends on which rows exist when the call runs.
                                    // The same 12:30 exit handled before a 13:30 row is stored
                                    // comes out as 15fdeb65. Handled after that row exists, it
                                    // comes out as 0570cc01.
                                    UpdateMovement(movementDate, idEmployees,
                                        "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto); //AllowbreakOUT
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                if (isInUnJustGetOut)
                                {
                                    // Both insert outcomes are described as Break OUT. Only the
                                    // type id tells the 15fdeb65 day exit apart from the 0570cc01
                                    // break exit.
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Break OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Break OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // This is the only branch on the scheduled path where the database
                            // lookup made at the start changes the result. The lookup is still
                            // issued on every scheduled call, including Isento and entry-path
                            // ones.
                            return true;
                        }
                        // Example: an exit at 18:05 inside 17:30–18:30 with no earlier row is a
                        // 15fdeb65 schedule exit, even though no entry was recorded. Nothing here
                        // requires a matching 47dbbf47 earlier in the day.
                        if (schedule.StartExitHourDate <= movementDate &&
                            movementDate <= schedule.StopExitHourDate)
                        {
                            //SCHEDULE OUT
                            if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                            {
                                // As with entries, the fixed-hour parameter moves only an inserted
                                // exit, to schedule.ExitHourDate. An update keeps movementDate.
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // The update keeps movementDate even with the fixed-hour
                                    // parameter set, so an updated 18:05 exit stays at 18:05.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // ExitHourDate is taken from the schedule as it stands and is
                                    // not checked against the exit window here. With ExitHourDate
                                    // at 18:00, an 18:05 insert is stored and described at 18:00.
                                    AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule OUT on date: " + schedule.ExitHourDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            else
                            {
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // Without the fixed-hour parameter, the 18:05 exit is inserted
                                    // at 18:05, so the stored time and the description both carry
                                    // the clocked minute.
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // With the flag cleared and no earlier movement, a non-Isento exit is
                            // stored as 15fdeb65 only here or between the windows. Before the
                            // entry window, inside it and after the exit window it is 537680e4.
                            return true;
                        }
                        // An exit after the exit window is extra time and is typed by the flag.
                        // For example, 19:10 after an 18:30 window end is 537680e4 when the flag
                        // is cleared.
                        if (movementDate > schedule.StopExitHourDate)
                        {
                            //EXTRA HOURS
                            if (update)
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                // Example: an exit at 19:10 with no earlier row and the flag set
                                // is updated to 15fdeb65 at 19:10. That is the type of an on-time
                                // exit, so the late minutes are not marked as extra time by type.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                }
                            }
                            else
                            {
                                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                // Neither the fixed-hour parameter nor schedule.ExitHourDate is
                                // read for a late exit, so the row keeps the clocked 19:10 in
                                // every combination of parameters.
                                if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                else
                                {
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Extra Hours OUT on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                            }
                            // This is the last exit-path window test. If the windows are out of
                            // order and none matched, control leaves the schedule block. With no
                            // earlier movement, the fallback then writes 537680e4 for attState 1
                            // and nothing for attState 3.
                            return true;
                        }
                    }
                }
                else
                {
                    // change move
                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "employee has moviments");
                    // Only the first row of lastMovement is read, so the caller must place the
                    // movement to compare against there. A DBNull type becomes an empty string.
                    // That matches none of the six ids, so such a call ends with false without
                    // writing.
                    var typeOfMoviment = lastMovement.Rows[0]["movimentType"].ToString();
                    // The first row must carry a date that Convert.ToDateTime accepts. DBNull or
                    // an unparsable value throws, and the exception leaves this method. The date
                    // is read even on the Isento paths, where only the exit-side same-day test
                    // uses it.
                    var dateOfMoviment = Convert.ToDateTime(lastMovement.Rows[0]["date"]);

                    // For entry-path events with an earlier movement, the type depends on the
                    // window of movementDate and on the earlier type. In several windows it also
                    // depends on where dateOfMoviment fell.
                    if (attState == 0 || attState == 2)
                    {
                        // For Isento schedules, any of the six known earlier types makes the new
                        // event a 47dbbf47 entry at the clocked time.
                        if (schedule.Isento)
                        {
                            // Example: on an Isento schedule, an earlier 47dbbf47 at 08:40 and a
                            // new entry-path event at 13:00 give a second 47dbbf47 at 13:00. No
                            // exit between the two is required, and dateOfMoviment is not
                            // consulted.
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce")
                            {
                                //schedule entry
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    // The Isento entry inserts are described as SCHEDULE IN
                                    // whichever earlier type matched, so the description does not
                                    // record the sequence that led to it.
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                    "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                    "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate
                                    , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            // After a break start e1129b5a, the Isento entry is 47dbbf47 and not
                            // another break type. No Isento branch in this method writes e1129b5a
                            // or 0570cc01.
                            if (typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //start break
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            // After an extra-time entry efbee471, the Isento entry is still
                            // 47dbbf47. TypologyExtraHoursOnlyOnDaysWithoutSchedule is not read
                            // anywhere on the Isento paths.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //extras hours entry
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " SCHEDULE IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }

                            // All three exit types lead to the same Isento entry, 47dbbf47. For
                            // example, 15fdeb65 at 12:00 followed by an event at 13:00 gives
                            // 47dbbf47 at 13:00.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                     || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                     || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                //breack out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                         "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                         "Employee -" + nameEmployee + " SCHEDULE IN  on date: " + movementDate
                                         , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            // Reached only when the earlier type is not one of the six ids.
                            // Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2109 . " + idEmployees, 1);
                            // False here means nothing was written. The caller gets the same false
                            // as for the fixed-hour rejections further down, and only the log text
                            // tells them apart.
                            return false;
                        }
                        // Before the entry window, every recognized earlier type leads to a
                        // flag-typed extra-time entry. The three checks differ only in which
                        // earlier types they accept.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            // Example: an earlier 47dbbf47 and a new event at 07:50 before an
                            // 08:30 window start, with the flag cleared, give efbee471 at 07:50.
                            // dateOfMoviment is not read anywhere in this before-window branch, so
                            // the earlier row's time does not matter.
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                // schedule in or start break
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    // The flag is tested separately in the update and insert
                                    // branches. For the same event both modes therefore choose the
                                    // same type id.
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto); // extra hours in
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto); // extra hours in
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        // With the flag set, the inserted row is the ordinary
                                        // entry 47dbbf47 even though it follows an earlier
                                        // 47dbbf47. Two consecutive 47dbbf47 rows can result.
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto); // extra hours in
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto); // extra hours in
                                    }
                                }

                                // Before the entry window, an earlier break start is handled like
                                // an earlier entry. The new event is extra time, never a break
                                // end.
                                return true;
                            }
                            // An earlier extra-time entry followed by another event before the
                            // entry window produces a further flag-typed extra-time entry. No
                            // pairing with an exit is required.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // extras hours in
                                if (update)
                                {
                                    // Example: efbee471 at 06:30 and another entry-path event at
                                    // 07:15, both before 08:30, give a second efbee471 at 07:15
                                    // with the flag cleared. With the flag set they give 47dbbf47
                                    // at 07:15.
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto); //schedule

                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto); //schedule
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto); //schedule
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto); //schedule
                                    }
                                }
                                // An earlier extra-time entry before the window is followed by
                                // another extra-time type, not by an exit type. This method does
                                // not require an exit between entries.
                                return true;
                            }

                            // After any exit type, an entry before the entry window starts new
                            // extra time, typed by the flag.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // breack out => extras hours in
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    // Example: 537680e4 at 07:20 followed by an entry at 07:40,
                                    // before an 08:30 window start, is updated to efbee471 at
                                    // 07:40 with the flag cleared. With the flag set it is updated
                                    // to 47dbbf47.
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto); // extra hours in
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto); // extra hours in
                                    }
                                }

                                // All three exit types have the same outcome before the entry
                                // window. An earlier break exit 0570cc01 does not produce a break
                                // start e1129b5a here.
                                return true;
                            }
                            // Reached only for earlier types outside the six ids. Nothing is
                            // written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2379 . " + idEmployees, 1);
                            return false;
                        }
                        // Both window bounds are inclusive. An event at exactly 08:30:00 or
                        // 09:30:00 is inside the entry window, and so is an earlier row stamped on
                        // either bound in the dateOfMoviment tests below.
                        if (schedule.StartEntryHourDate <= movementDate &&
                            movementDate <= schedule.StopEntryHourDate)
                        {
                            // A 47dbbf47 or e1129b5a row already stamped inside the entry window
                            // means the employee has entered in this window. A second entry-path
                            // event there becomes a break start e1129b5a, or is rejected when the
                            // fixed-hour parameter is set. For example, with an entry window of
                            // 08:30–09:30, a previous row at 08:40 and a new event at 09:10 gives
                            // e1129b5a. A previous row outside the window makes the new event the
                            // 47dbbf47 entry.
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //ENTRY SCHEDULE OR START BREAK
                                if (schedule.StartEntryHourDate <= dateOfMoviment &&
                                    dateOfMoviment <= schedule.StopEntryHourDate)
                                {
                                    // ja no intervalo de entrada
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        //break
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                            // dateOfMoviment is compared as a full DateTime. If
                                            // the schedule windows carry the event's date, an
                                            // earlier row at 08:40 on a previous day fails this
                                            // window test, and the new event goes to the 47dbbf47
                                            // branch instead of becoming a break start.
                                            UpdateMovement(movementDate, idEmployees,
                                                "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                            // The insert keeps the clocked time even though an
                                            // entry-type row already exists in this window.
                                            // EntryHourDate is not used, because the fixed-hour
                                            // parameter is cleared on this branch.
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Break IN on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        // Under the fixed-hour parameter the entry already counts
                                        // at the fixed hour. A repeated entry inside the entry
                                        // window is therefore logged through AddLogInformation
                                        // with -1 and nothing is written.
                                        AddLogInformation(
                                            "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                            idEmployees + ")", -1);
                                        // This message is logged with -1, while the
                                        // unidentified-type messages use 1. The false returned is
                                        // the same.
                                        return false;
                                    }

                                }
                                else
                                {
                                    // The earlier entry lies outside the entry window. This event
                                    // becomes the 47dbbf47 entry, and an insert is stamped at
                                    // schedule.EntryHourDate when the fixed-hour parameter is set.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        // Example: an earlier 47dbbf47 at 07:55 and a new event at
                                        // 08:50 inside 08:30–09:30, with the parameter set and
                                        // EntryHourDate at 09:00. An update rewrites the event as
                                        // 47dbbf47 at 08:50, while an insert below is stored at
                                        // 09:00.
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            // Because the insert uses EntryHourDate, the stored
                                            // time can fall before or after the clocked one. An
                                            // 08:50 event with EntryHourDate 09:00 is stored ten
                                            // minutes later.
                                            AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                                    schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                    String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " +
                                                                  schedule.EntryHourDate
                                                    , workCode, tnaEvent, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees, "47dbbf47-5a16-4c7b-85eb-f85f88e83cce",
                                                schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            // Without the parameter, the 07:55 then 08:50 example
                                            // inserts 47dbbf47 at 08:50 and describes it with that
                                            // clocked time.
                                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty, "Employee -" +
                                                                                                             nameEmployee +
                                                                                                             " Schedule IN on date: " +
                                                                                                             movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                    }

                                    // This return covers both parameter settings. After an earlier
                                    // entry outside the window, an entry-window event is always
                                    // written and never rejected.
                                    return true;
                                }
                            }
                            // After an earlier extra-time entry, an event inside the entry window
                            // becomes the 47dbbf47 schedule entry. For example, efbee471 at 07:50
                            // followed by 08:40 gives 47dbbf47. Under the fixed-hour parameter an
                            // insert is stamped at the entry hour.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //EXTRA HOURS IN
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // Example: efbee471 at 07:50 and a new event at 08:40,
                                        // with EntryHourDate at 09:00 and the parameter set, give
                                        // an inserted 47dbbf47 at 09:00. This method does not
                                        // alter the earlier efbee471 row, and dateOfMoviment is
                                        // not read in this branch.
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " +
                                                              schedule.EntryHourDate
                                                , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // With the parameter cleared, the same example is inserted
                                        // as 47dbbf47 at the clocked 08:40.
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                            "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                // An earlier extra-time entry never turns the new event into a
                                // break start here. Only an earlier 47dbbf47, e1129b5a or 0570cc01
                                // inside the window can do that.
                                return true;
                            }

                            // After a 15fdeb65 or 537680e4 exit, an event in the entry window
                            // starts a new 47dbbf47 entry. 0570cc01 is tested separately below
                            // because its outcome depends on where it was stamped.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                //EXTRAS HOURS OUT
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // Example: an earlier 15fdeb65 at 08:35 and a new entry at
                                        // 08:50 give 47dbbf47 at 08:50 in update mode, whatever
                                        // the parameter. dateOfMoviment is not consulted, so the
                                        // exit's own time does not matter.
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // With the parameter set, the 08:50 insert is stored and
                                        // described at EntryHourDate, for example 09:00.
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " +
                                                              schedule.EntryHourDate
                                                , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // Each insert in this method builds its description from
                                        // the same DateTime it stores. The description and the
                                        // stored time therefore agree in both parameter settings.
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                            "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                return true;
                            }
                            // After a 0570cc01 stamped inside the entry window, the event is an
                            // e1129b5a break start, or it is rejected under the fixed-hour
                            // parameter. A 0570cc01 stamped outside the window leads to a 47dbbf47
                            // entry.
                            if (typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                //AllowbreakOUT
                                if (schedule.StartEntryHourDate <= dateOfMoviment &&
                                    dateOfMoviment <= schedule.StopEntryHourDate)
                                {
                                    // start break
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                            // Example: 0570cc01 at 08:50 inside 08:30–09:30 and a
                                            // new event at 09:10, with the parameter cleared, are
                                            // updated to e1129b5a at 09:10. This pairs the earlier
                                            // break exit with a break start.
                                            UpdateMovement(movementDate, idEmployees,
                                                "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice,
                                                String.Empty,
                                                "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        // This is the same rejection as for a repeated entry. It
                                        // is logged with -1 and nothing is written.
                                        AddLogInformation(
                                           "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                           idEmployees + ")", -1);
                                        // Under the fixed-hour parameter, an earlier entry and an
                                        // earlier break exit inside the entry window both block
                                        // further entry-path events there, with the same message
                                        // and -1.
                                        return false;
                                    }

                                }
                                else
                                {
                                    // Example: 0570cc01 at 12:30 on an earlier day and a new event
                                    // at 08:45 inside today's entry window. dateOfMoviment falls
                                    // outside the window, so the event becomes 47dbbf47, at 08:45,
                                    // or at EntryHourDate for an insert with the parameter set.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            // The update keeps 08:45 even with the parameter set.
                                            // Only the insert below is moved to EntryHourDate.
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                                    schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                    String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " +
                                                                  schedule.EntryHourDate
                                                    , workCode, tnaEvent, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                            // With the parameter cleared, the 12:30 then 08:45
                                            // example is inserted as 47dbbf47 at 08:45.
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty,
                                                "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }
                                    }

                                    // This return ends the 0570cc01 case outside the window for
                                    // both parameter settings. Only inside the window can the
                                    // parameter cause a rejection.
                                    return true;
                                }
                            }
                            // Every branch above returns, so only earlier types outside the six
                            // ids get here.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2247 . " + idEmployees, 1);
                            return false;
                        }
                        // The strict bounds leave 09:30 and 17:30 to the window tests. In this
                        // branch the earlier row is tested only against StartEntryHourDate, never
                        // against the end of the entry window.
                        if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            // After an entry or break start stamped at or after
                            // StartEntryHourDate, a new entry between the windows is an e1129b5a
                            // break start. Only the lower bound is tested, so an earlier row at
                            // 08:45 or at 11:00 both qualify. For example, a row at 08:45 and a
                            // new event at 13:00 gives e1129b5a.
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //start or end break
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    // start break / end break
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                        // Update and insert both write e1129b5a at the clocked
                                        // time. The fixed-hour parameter is read only in the
                                        // branch below, when the earlier row predates
                                        // StartEntryHourDate.
                                        UpdateMovement(movementDate, idEmployees,
                                            "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice,
                                            String.Empty,
                                            "Employee -" + nameEmployee + " Break IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                    return true;
                                }
                                else if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    // Here the earlier entry predates StartEntryHourDate and the
                                    // new event lies after the entry window. Even so, with the
                                    // fixed-hour parameter set, an insert is stored at
                                    // schedule.EntryHourDate and not at the clocked time. For
                                    // example, an earlier row at 07:50 and an event at 13:00 gives
                                    // a 47dbbf47 row at the entry hour.
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // The update keeps the clocked 13:00 even with the
                                        // parameter set. Only the insert below moves to
                                        // EntryHourDate.
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " +
                                                              schedule.EntryHourDate
                                                , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // Without the parameter, an earlier 47dbbf47 at 07:50 and
                                        // an event at 13:00 give an inserted 47dbbf47 at 13:00.
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty,
                                            "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                }

                                // Whether or not the earlier entry falls before
                                // StartEntryHourDate, this branch always writes. Between the
                                // windows, an entry-path event after 47dbbf47 or e1129b5a is never
                                // rejected.
                                return true;
                            }
                            // After a 15fdeb65 or 537680e4 exit, an entry between the windows is a
                            // 47dbbf47 entry at the clocked time. The fixed-hour parameter is not
                            // consulted here.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // SCHEDULE OUT
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    // Example: an earlier 15fdeb65 at 12:00 and a return at 13:00
                                    // give 47dbbf47 at 13:00. After a schedule exit, a return
                                    // between the windows starts a new schedule entry, not a break
                                    // start.
                                    UpdateMovement(movementDate, idEmployees,
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                    AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                        "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                        "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            // After an earlier extra-time entry, an event between the windows
                            // becomes the 47dbbf47 entry. Under the fixed-hour parameter an insert
                            // is stamped at schedule.EntryHourDate.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // extras entry hours
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // Example: efbee471 at 07:50 and a new event at 13:00 give
                                        // an updated 47dbbf47 at 13:00 in both parameter settings.
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // With the parameter set, the 13:00 insert is stored at
                                        // EntryHourDate, for example 09:00, several hours before
                                        // the clocked time.
                                        AddMovement(schedule.EntryHourDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Schedule IN on date: " +
                                                              schedule.EntryHourDate
                                                , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // With the parameter cleared, the 13:00 insert keeps the
                                        // clocked time and is described as Schedule IN at 13:00.
                                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice, String.Empty,
                                            "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                return true;
                            }

                            // A return after a 0570cc01 stamped at or after StartEntryHourDate is
                            // stored as e1129b5a. A 0570cc01 stamped earlier leads to a 47dbbf47
                            // entry at the clocked time, and the fixed-hour parameter is not
                            // consulted.
                            if (typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                //AllowbreakOUT
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    // break
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                        // Example: 0570cc01 at 12:30 and a return at 13:30, both
                                        // after an 08:30 StartEntryHourDate, give e1129b5a at
                                        // 13:30. This pairs the earlier break exit with a break
                                        // start.
                                        UpdateMovement(movementDate, idEmployees,
                                            "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "e1129b5a-e175-4e50-8a4c-01a4f89d5a53", idDevice,
                                            String.Empty,
                                            "Employee -" + nameEmployee + " Break IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        // Example: 0570cc01 at 07:45, before an 08:30
                                        // StartEntryHourDate, and an event at 13:30 give 47dbbf47
                                        // at 13:30. EntryHourDate is not used here even when the
                                        // parameter is set.
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleIN");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty,
                                            "Employee -" + nameEmployee + " Schedule IN on date: " + movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }

                                    return true;
                                }
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2308 . " + idEmployees, 1);
                            return false;
                        }
                        // In the exit window, the entry path writes extra time or nothing. It
                        // never writes 47dbbf47 except through the flag.
                        if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //EXTRAS HOURS => SCHEDULE OR BREAK INTERVAL FORGOT TO CLOCK OUT
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    //FORGOT TO CLOCK OUT
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        // Example: 47dbbf47 at 08:40 and an entry-path event at
                                        // 17:45 inside 17:30–18:30 give efbee471 at 17:45 with the
                                        // flag cleared. With the flag set they give 47dbbf47 at
                                        // 17:45.
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                            "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                        else
                                        {
                                            // With the flag cleared, the 17:45 insert is efbee471.
                                            // The missed-exit note below comes after the flag's if
                                            // and else, so it is logged for both flag outcomes.
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                        // The missed-exit note is added only on insert. The update
                                        // branch of the same case writes the same type without it.
                                        AddLogInformation(
                                                "Employee forgot clock OUT SCHEDULE EMPLOYEE-" + idEmployees, 1
                                            );
                                    }

                                    return true;
                                }
                                else
                                {
                                    //EXTRAS HOURS
                                    if (update)
                                    {
                                        // An earlier entry stamped before StartEntryHourDate gets
                                        // the same flag-typed extra time, but no missed-exit note.
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        // Example: 47dbbf47 at 07:50, before an 08:30
                                        // StartEntryHourDate, and an event at 17:45 give efbee471
                                        // or 47dbbf47 by the flag, as in the branch above. The
                                        // earlier row's time decides only whether the note is
                                        // logged.
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                            "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                    }

                                    return true;
                                }
                            }
                            // The outcome depends on whether the earlier exit was itself stamped
                            // inside the exit window. Inside the window with the fixed-hour
                            // parameter cleared, the event is flag-typed extra time. Inside the
                            // window with the parameter set, it is rejected with the -1 log. An
                            // earlier exit outside the window, such as a 12:30 break exit before
                            // an event at 17:45, always gives flag-typed extra time.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // schedule OUT or Break OUT
                                if (schedule.StartExitHourDate <= dateOfMoviment &&
                                    dateOfMoviment <= schedule.StopExitHourDate)
                                {
                                    // MOVIMENT IS ALREADY BETWEEN REAL OUT INTERNAL
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        //EXTRA HOURS OUT
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                            // Example: 15fdeb65 at 17:35 and a new entry-path
                                            // event at 17:50, with the parameter cleared and the
                                            // flag cleared, give an updated efbee471 at 17:50.
                                            if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                            }
                                            else
                                            {
                                                UpdateMovement(movementDate, idEmployees,
                                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                            if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                               movementDate
                                                , workCode, tnaEvent, reasonDto);
                                            }
                                            else
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                               movementDate
                                                , workCode, tnaEvent, reasonDto);
                                            }
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        // This rejection depends on the earlier exit's own time.
                                        // Under the parameter, a 15fdeb65 at 17:35 blocks an
                                        // entry-path event at 17:50. A 12:30 exit leads instead to
                                        // the branch below, and the event is written.
                                        AddLogInformation(
                                            "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                            idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                                else
                                {
                                    //EXTRAS HOURS OUT
                                    if (update)
                                    {
                                        // The earlier exit lies outside the exit window, so the
                                        // new entry starts flag-typed extra time whatever the
                                        // fixed-hour parameter.
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        // Example: 0570cc01 at 12:30 and an event at 17:45 with
                                        // the flag set give an updated 47dbbf47 at 17:45. The
                                        // fixed-hour parameter is not read in this branch.
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            // The insert repeats the flag choice, and its
                                            // description reads ExtraHours IN for both outcomes.
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);

                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);

                                        }
                                    }

                                    return true;

                                }
                            }
                            // Whether the earlier extra-time entry lies inside the exit window or
                            // not, the new entry gets the same flag-typed extra-time type.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //EXTRAS HOURS IN
                                if (schedule.StartExitHourDate <= dateOfMoviment &&
                                    dateOfMoviment <= schedule.StopExitHourDate)
                                {
                                    // EXTRAS HOURS IN
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        // Example: efbee471 at 17:40 and another event at 18:00,
                                        // with the flag cleared, give an updated efbee471 at
                                        // 18:00. The result is two consecutive extra-time entries
                                        // with no exit between them.
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                        }
                                    }

                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            // Example: efbee471 at 07:50, outside the exit window,
                                            // and an event at 17:50 with the flag set give an
                                            // updated 47dbbf47 at 17:50.
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);

                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                        }
                                    }

                                    return true;

                                }
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2369 . " + idEmployees, 1);
                            return false;
                        }
                        if (movementDate > schedule.StopExitHourDate)
                        {
                            // After the exit window, every recognized earlier type leads to a
                            // flag-typed extra-time entry. The StartEntryHourDate test does not
                            // change the stored type.
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //The employee CAN FORGOT TO clock out schedule and after clock in lunch break
                                //he change the schedule entry moviment to extra hours in
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    //forgot to clock out and change
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        // Example: e1129b5a at 13:00 and an entry-path event at
                                        // 19:20, after an 18:30 window end, give an updated
                                        // efbee471 at 19:20 with the flag cleared. Unlike the
                                        // exit-window case, no missed-exit note is logged here.
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                           movementDate
                                            , workCode, tnaEvent, reasonDto);
                                        }
                                    }

                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            // Example: 47dbbf47 at 07:50, before
                                            // StartEntryHourDate, and an event at 19:20 get
                                            // 47dbbf47 or efbee471 by the flag alone, exactly as
                                            // in the branch above.
                                            UpdateMovement(movementDate, idEmployees,
                                                "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            UpdateMovement(movementDate, idEmployees,
                                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                        }
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                        if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }
                                        else
                                        {
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }
                                    }

                                    return true;
                                }
                            }
                            // After any exit type, a late entry starts flag-typed extra time. For
                            // example, 15fdeb65 at 17:45 and a new event at 19:30 with the flag
                            // cleared gives efbee471.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // extras break out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                            "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                }

                                // The three exit types give the same outcome here, whatever
                                // dateOfMoviment was. It is not read in this group.
                                return true;
                            }
                            // Example: efbee471 at 18:45 and another event at 19:20 with the flag
                            // set give 47dbbf47 at 19:20. With the flag cleared they give a second
                            // efbee471.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //extras hours in

                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                            "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                            "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "47dbbf47-5a16-4c7b-85eb-f85f88e83cce", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " ExtraHours IN on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                }

                                // In this window only the efbee471 case ends the chain with its
                                // own return. An unknown earlier type falls out of the after-exit
                                // branch to the shared unidentified-type log below, and no log
                                // sits inside the window.
                                return true;
                            }

                        }
                        // Reached when the earlier type is none of the six ids, or when
                        // movementDate fits none of the five window tests, which can happen only
                        // if the windows are out of order. Because this returns, entry-path events
                        // with an earlier movement never reach the fallback after the schedule
                        // block.
                        AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2402 . " + idEmployees, 1);
                        return false;
                    }
                    // On the exit path, a time that fits none of the window tests leaves this
                    // block without returning. It is then handled by the fallback below, which
                    // types exits only by the earlier movement.
                    if (attState == 1 || attState == 3)
                    {
                        // For Isento schedules, every one of the six known earlier types makes the
                        // exit a 15fdeb65 at the clocked time.
                        if (schedule.Isento)
                        {
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce")
                            {
                                // The same-day test compares ToShortDateString texts, which follow
                                // the current culture's short date format. Both outcomes write
                                // 15fdeb65 at movementDate.
                                if (dateOfMoviment.ToShortDateString().CompareTo(movementDate.ToShortDateString()) == 0)
                                {
                                    //schedule OUT
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        // Example: 47dbbf47 at 08:40 on the same day and an exit
                                        // at 17:10 give 15fdeb65 at 17:10. An earlier 47dbbf47 on
                                        // the previous day gives the same 15fdeb65 through the
                                        // other branch.
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(movementDate,
                                        idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                        idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                    }

                                    return true;

                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        UpdateMovement(movementDate, idEmployees,
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(movementDate,
                                            idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                            idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " +
                                                          movementDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                    }

                                    return true;
                                }
                            }
                            // A second exit after 15fdeb65 or 0570cc01 is again 15fdeb65. No entry
                            // in between is required.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                //schedule OUT
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // Example: on an Isento schedule, 15fdeb65 at 13:00 and
                                    // another exit at 15:00 give 15fdeb65 at 15:00. After a
                                    // 0570cc01, the exit also becomes 15fdeb65, not a second break
                                    // exit.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate,
                                        idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                        idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                }

                                return true;


                            }
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //extras hours out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // After an Isento extra-time entry efbee471, the exit is
                                    // 15fdeb65 and not 537680e4. The flag is not read.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate,
                                        idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                }

                                return true;
                            }
                            if (typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                //extras hours out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // Even after an earlier 537680e4, the Isento exit is written
                                    // as 15fdeb65. No Isento path in this method stores 537680e4.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate,
                                        idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                        idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                }

                                return true;
                            }
                            if (typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //extras hours out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // After a break start e1129b5a, the Isento exit is 15fdeb65
                                    // and not a break exit, so Isento events never form a 0570cc01
                                    // and e1129b5a pair.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate,
                                        idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                        idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " SCHEDULE OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                }

                                return true;
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2458 . " + idEmployees, 1);
                            return false;
                        }
                        // Before the entry window, an exit after an entry or break start is the
                        // 15fdeb65 schedule exit and ignores the flag. After an exit type or
                        // efbee471 it is flag-typed extra time, 15fdeb65 or 537680e4.
                        if (movementDate < schedule.StartEntryHourDate)
                        {
                            //EXTRAS HOURS
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //schedule in or start break
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // Example: 47dbbf47 at 06:00 and an exit at 07:30, before an
                                    // 08:30 window start, give 15fdeb65 at 07:30 in both modes.
                                    // The flag is not read.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // breack out

                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    // Example: 15fdeb65 at 06:30 and a further exit at 07:30
                                    // before the entry window give an updated 537680e4 at 07:30
                                    // with the flag cleared, or 15fdeb65 with it set.
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }

                                }


                                return true;
                            }
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // extras hours out

                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    // Example: efbee471 at 06:00 and an exit at 07:30 give an
                                    // updated 537680e4 at 07:30 with the flag cleared, so the
                                    // early extra-time entry is followed by an extra-time exit.
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                    }

                                }
                                return true;
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2948 . " + idEmployees, 1);
                            return false;
                        }
                        // In the entry window an exit after 47dbbf47 or e1129b5a gives the same
                        // result whether the earlier row lay inside the window or not. Without the
                        // fixed-hour parameter it is a 0570cc01 break exit. With the parameter set
                        // it is rejected with the -1 log and nothing is written.
                        if (schedule.StartEntryHourDate <= movementDate &&
                            movementDate <= schedule.StopEntryHourDate)
                        {
                            //SCHEDULE OUT OR BREAK OUT
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce")
                            {
                                //schedule in or start break
                                if (schedule.StartEntryHourDate <= dateOfMoviment &&
                                    dateOfMoviment <= schedule.StopEntryHourDate)
                                {
                                    // start break
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            // Example: 47dbbf47 at 08:40 and an exit at 09:10,
                                            // both inside 08:30–09:30, with the parameter cleared,
                                            // give an updated 0570cc01 at 09:10. The flag is not
                                            // read for an earlier 47dbbf47 or e1129b5a in this
                                            // window.
                                            UpdateMovement(movementDate, idEmployees,
                                                "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        AddLogInformation(
                                     "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                     idEmployees + ")", -1);

                                        return false;
                                    }
                                }
                                else
                                {
                                    // shedule OUT
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            // Example: 47dbbf47 at 07:50, before the window, and
                                            // an exit at 09:00 give the same 0570cc01 at 09:00 as
                                            // the inside-window case. Both halves of the
                                            // dateOfMoviment test take identical actions.
                                            UpdateMovement(movementDate, idEmployees,
                                                "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        AddLogInformation(
                                        "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                        idEmployees + ")", -1);

                                        return false;
                                    }
                                }
                            }
                            // After any exit type, a further exit inside the entry window is a
                            // plain 15fdeb65 at the clocked time. The fixed-hour parameter is not
                            // consulted here.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                // real scehdule OUT OR BREAK OUT

                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // Example: 15fdeb65 at 08:35 and another exit at 09:00 inside
                                    // the entry window give 15fdeb65 at 09:00 in both modes.
                                    // dateOfMoviment is not read for the exit types here.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            // e1129b5a follows the same rule as 47dbbf47 above: 0570cc01 without
                            // the fixed-hour parameter, and the -1 rejection with it, on both
                            // sides of the window test.
                            if (typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //break schedule
                                if (schedule.StartEntryHourDate <= dateOfMoviment &&
                                    dateOfMoviment <= schedule.StopEntryHourDate)
                                {
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            // Example: e1129b5a at 08:45 and an exit at 09:15,
                                            // with the parameter cleared, give an updated 0570cc01
                                            // at 09:15.
                                            UpdateMovement(movementDate, idEmployees,
                                                "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        AddLogInformation(
                                       "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                        idEmployees + ")", -1);

                                        return false;
                                    }
                                }
                                else
                                {
                                    if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            UpdateMovement(movementDate, idEmployees,
                                                "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                              movementDate
                                                , workCode, tnaEvent, reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        AddLogInformation(
                                      "Application Core (NewMoviment) - Moviment ignored because parameter ScheduleEntryHourFixed is active and the employee already entry and can exit on the schedule entry hour. Employee(" +
                                      idEmployees + ")", -1);
                                        return false;
                                    }
                                }
                            }
                            // After an earlier extra-time entry, an exit inside the entry window
                            // closes it as flag-typed extra time.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //exxtras hours out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");

                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        // Example: efbee471 at 07:50 and an exit at 08:45 inside
                                        // the entry window give 15fdeb65 with the flag set or
                                        // 537680e4 with it cleared, both at 08:45. The fixed-hour
                                        // parameter is not read.
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }

                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                }

                                return true;
                            }

                            // Earlier types not matched above end here. Nothing is written and no
                            // log entry is made.
                            return false;
                        }
                        // Between the windows, every recognized earlier type makes the exit a
                        // 0570cc01 break exit at the clocked time. The StartEntryHourDate tests
                        // below do not change that outcome. isInUnJustGetOut, which decides this
                        // window when there is no earlier movement, is not consulted.
                        if (movementDate > schedule.StopEntryHourDate && movementDate < schedule.StartExitHourDate)
                        {
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //start or end break
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    // start break
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        // Example: 47dbbf47 at 08:40 and an exit at 12:30 give
                                        // 0570cc01 at 12:30. An earlier row before
                                        // StartEntryHourDate, such as 07:50, gives the same
                                        // 0570cc01 through the else branch.
                                        UpdateMovement(movementDate, idEmployees,
                                            "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                    return true;
                                }
                                else
                                {
                                    //end break
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        UpdateMovement(movementDate, idEmployees,
                                            "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }

                                    return true;
                                }
                            }
                            // After a 15fdeb65 or 537680e4 exit, another exit between the windows
                            // is stored as 0570cc01, not as a second schedule exit.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                //SCHEDULE OUT OR BREAK OUT
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                    // Example: 15fdeb65 at 11:00 and another exit at 12:30 give an
                                    // updated 0570cc01 at 12:30. dateOfMoviment is not read for
                                    // these two types.
                                    UpdateMovement(movementDate, idEmployees,
                                        "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }

                                return true;
                            }
                            if (typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                //AllowbreakOUT
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    // start break
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        // Example: 0570cc01 at 12:00 and another exit at 12:45
                                        // give a second 0570cc01 at 12:45, so consecutive break
                                        // exits can occur here.
                                        UpdateMovement(movementDate, idEmployees,
                                            "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }
                                    return true;
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        UpdateMovement(movementDate, idEmployees,
                                            "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                            String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                          movementDate
                                            , workCode, tnaEvent, reasonDto);
                                    }

                                    return true;
                                }
                            }
                            // An earlier extra-time entry followed by an exit between the windows
                            // is stored as 0570cc01.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                //extar hours out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                    // Example: efbee471 at 07:50 and an exit at 12:30 give
                                    // 0570cc01 at 12:30. The flag is not read, so between the
                                    // windows this extra-time entry is never followed by 537680e4.
                                    UpdateMovement(movementDate, idEmployees,
                                        "0570cc01-35b1-4060-a64b-dc047fcb5276", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "breakOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "0570cc01-35b1-4060-a64b-dc047fcb5276", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " Break OUT on date: " +
                                                      movementDate
                                        , workCode, tnaEvent, reasonDto);
                                }
                                return true;
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2579 . " + idEmployees, 1);
                            return false;
                        }
                        if (schedule.StartExitHourDate <= movementDate && movementDate <= schedule.StopExitHourDate)
                        {
                            // schedule OUT
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                //SCHEDULE/BREAK SHIFT OUT
                                if (schedule.StartEntryHourDate <= dateOfMoviment)
                                {
                                    // After an entry or break start, an exit in the exit window is
                                    // the 15fdeb65 schedule exit on both sides of the
                                    // StartEntryHourDate test. The fixed-hour parameter only
                                    // changes the stored time of an insert.
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            // Example: 47dbbf47 at 08:40 and an exit at 18:05,
                                            // with the parameter set and ExitHourDate at 18:00. An
                                            // update keeps 15fdeb65 at 18:05, while the insert
                                            // below stores 15fdeb65 at 18:00.
                                            UpdateMovement(movementDate, idEmployees,
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                                idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " +
                                                              schedule.ExitHourDate
                                                , workCode, tnaEvent,
                                                reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees,
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            // With the parameter cleared, the same 18:05 exit is
                                            // inserted as 15fdeb65 at 18:05.
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(),
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " +
                                                              movementDate
                                                , workCode, tnaEvent,
                                                reasonDto);
                                        }

                                        return true;
                                    }
                                }
                                else
                                {
                                    // extra hours
                                    if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            // Example: 47dbbf47 at 07:50, before
                                            // StartEntryHourDate, and an exit at 18:05 give the
                                            // same result as the branch above. The dateOfMoviment
                                            // test changes neither the type nor the time written.
                                            UpdateMovement(movementDate, idEmployees,
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee,
                                                    schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                                    idDevice,
                                                    String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " +
                                                                  schedule.ExitHourDate
                                                    , workCode, tnaEvent,
                                                    reasonDto);
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            UpdateMovement(movementDate, idEmployees,
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate, idEmployees, nameEmployee,
                                                    schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                                    idDevice,
                                                    String.Empty, "Employee -" + nameEmployee + " Schedule OUT on date: " +
                                                                  movementDate
                                                    , workCode, tnaEvent,
                                                    reasonDto);
                                        }

                                        return true;
                                    }

                                }
                            }
                            // A second 15fdeb65 in the exit window is written at the clocked time
                            // only when the fixed-hour parameter is cleared. For example, 17:40
                            // then 18:10 gives a second 15fdeb65 at 18:10. With the parameter set,
                            // the event is logged with 1 and rejected.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a")
                            {
                                // real schedule OUT
                                if (!_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        // The second 15fdeb65 is written wherever the earlier one
                                        // lay. dateOfMoviment is not read in this case.
                                        UpdateMovement(movementDate, idEmployees,
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(movementDate,
                                            idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(),
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                            String.Empty, "Employee -" + nameEmployee +
                                                          " extraHours OUT on date: " + movementDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                    }

                                    return true;
                                }
                                else
                                {
                                    // This rejection passes 1 with its own message, not the -1 and
                                    // shared message of the other fixed-hour rejections in this
                                    // method. The false returned is the same.
                                    AddLogInformation(
                                        "Application Core (NewMoviment) - moviment ignored because parameter scheduleEntryAndExitHourFixed!!",
                                        1);
                                    return false;
                                }
                            }
                            // With the fixed-hour parameter set, an exit after 537680e4 becomes
                            // 15fdeb65, and an insert is stamped at schedule.ExitHourDate.
                            if (typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                //EXTRA HOURS OUT
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        // Example: 537680e4 at 07:40 and an exit at 17:50, with
                                        // the parameter set and ExitHourDate at 18:00. An update
                                        // writes 15fdeb65 at 17:50 and an insert writes 15fdeb65
                                        // at 18:00. dateOfMoviment is not read under the
                                        // parameter.
                                        UpdateMovement(movementDate, idEmployees,
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(schedule.ExitHourDate,
                                            idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(),
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                            String.Empty, "Employee -" + nameEmployee +
                                                          " schedule OUT on date: " + schedule.ExitHourDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                    }

                                    return true;
                                }
                                else
                                {
                                    // With the parameter cleared, an earlier 537680e4 inside the
                                    // exit window makes this another flag-typed extra-time exit.
                                    // One outside the window makes it the 15fdeb65 schedule exit.
                                    if (schedule.StartExitHourDate <= dateOfMoviment &&
                                        dateOfMoviment <= schedule.StopExitHourDate)
                                    {
                                        //The saved moviment is already an real schedule OUT or Break OUT value
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                            // Example: 537680e4 at 17:35 and an exit at 18:10,
                                            // both in 17:30–18:30, with the parameter cleared and
                                            // the flag cleared, give an updated 537680e4 at 18:10.
                                            if (_logic.Parameters.ParametersDto
                                                .TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                UpdateMovement(movementDate, idEmployees,
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                            }
                                            else
                                            {
                                                UpdateMovement(movementDate, idEmployees,
                                                "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                            }
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                            if (_logic.Parameters.ParametersDto
                                                .TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a",
                                                idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " +
                                                               movementDate
                                                , workCode, tnaEvent,
                                                reasonDto);
                                            }
                                            else
                                            {
                                                AddMovement(movementDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(),
                                                "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " +
                                                               movementDate
                                                , workCode, tnaEvent,
                                                reasonDto);
                                            }
                                        }

                                        return true;
                                    }
                                    else
                                    {
                                        if (update)
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            // Example: 537680e4 at 07:40, outside the exit window,
                                            // and an exit at 17:50 with the parameter cleared give
                                            // 15fdeb65 at 17:50.
                                            UpdateMovement(movementDate, idEmployees,
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                        }
                                        else
                                        {
                                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                            AddMovement(movementDate,
                                                idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(),
                                                "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                                String.Empty, "Employee -" + nameEmployee +
                                                              " schedule OUT on date: " + movementDate
                                                , workCode, tnaEvent,
                                                reasonDto);
                                        }

                                        return true;
                                    }
                                }
                            }
                            // After a 0570cc01 break exit, an exit in the exit window is the
                            // 15fdeb65 schedule exit. Only the stored time of an insert depends on
                            // the fixed-hour parameter.
                            if (typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276")
                            {
                                // end break
                                if (_logic.Parameters.ParametersDto.ScheduleEntryAndExitHourFixed)
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        // Example: 0570cc01 at 12:30 and an exit at 17:55. An
                                        // update writes 15fdeb65 at 17:55, and an insert with the
                                        // parameter set writes 15fdeb65 at ExitHourDate, for
                                        // example 18:00. dateOfMoviment is not read.
                                        UpdateMovement(movementDate, idEmployees,
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(schedule.ExitHourDate, idEmployees, nameEmployee,
                                                schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                                String.Empty, "Employee -" + nameEmployee + " schedule OUT on date: " +
                                                              schedule.ExitHourDate
                                                , workCode, tnaEvent,
                                                reasonDto);
                                    }
                                }
                                else
                                {
                                    if (update)
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        UpdateMovement(movementDate, idEmployees,
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                        AddMovement(movementDate,
                                            idEmployees, nameEmployee,
                                            schedule.IdSchedules.ToString(),
                                            "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                            String.Empty, "Employee -" + nameEmployee +
                                                          " schedule OUT on date: " + movementDate
                                            , workCode, tnaEvent,
                                            reasonDto);
                                    }
                                }

                                return true;
                            }
                            // An earlier extra-time entry followed by an exit in the exit window
                            // gives a flag-typed extra-time exit, not a schedule exit.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // extras hours 
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        // Example: efbee471 at 17:35 and an exit at 18:20 give
                                        // 537680e4 with the flag cleared or 15fdeb65 with it set,
                                        // both at 18:20. The fixed-hour parameter is not read, so
                                        // ExitHourDate is never used after an extra-time entry.
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " extraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                    }
                                }
                                return true;
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2678 . " + idEmployees, 1);
                            return false;
                        }
                        if (movementDate > schedule.StopExitHourDate)
                        {
                            // After an entry or break start, even a late exit is the 15fdeb65
                            // schedule exit and ignores the flag. For example, 47dbbf47 at 08:40
                            // and an exit at 19:30 gives 15fdeb65 at 19:30.
                            if (typeOfMoviment == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                         || typeOfMoviment == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                            {
                                // extra hours
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    // In both modes the clocked time is kept, and the fixed-hour
                                    // parameter is not read. A late exit after an entry is
                                    // therefore never moved back to ExitHourDate.
                                    UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                                    AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(),
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee +
                                                      " Schedule OUT on date: " + movementDate
                                        , workCode, tnaEvent,
                                        reasonDto);
                                }

                                return true;
                            }
                            // After any exit type, a late exit is flag-typed extra time.
                            if (typeOfMoviment == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                         || typeOfMoviment == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                         || typeOfMoviment == "537680e4-965b-4464-a75d-9571fca36bb5")
                            {
                                //extras hours OUT
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    // Example: 15fdeb65 at 18:00 and another exit at 19:30 give an
                                    // updated 537680e4 at 19:30 with the flag cleared, or a second
                                    // 15fdeb65 with it set.
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                return true;
                            }
                            // An earlier extra-time entry closed after the exit window is
                            // flag-typed, like the other late exits.
                            if (typeOfMoviment == "efbee471-0088-4938-b963-2d3ef7b63a55")
                            {
                                // extras hours out
                                if (update)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    // Example: efbee471 at 18:45 and an exit at 19:40 give an
                                    // updated 15fdeb65 at 19:40 with the flag set, or 537680e4
                                    // with it cleared.
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                                    }
                                    else
                                    {
                                        UpdateMovement(movementDate, idEmployees,
                                        "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                                    }
                                }
                                else
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                                    if (_logic.Parameters.ParametersDto.TypologyExtraHoursOnlyOnDaysWithoutSchedule)
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                    else
                                    {
                                        AddMovement(movementDate, idEmployees, nameEmployee,
                                        schedule.IdSchedules.ToString(), "537680e4-965b-4464-a75d-9571fca36bb5", idDevice,
                                        String.Empty, "Employee -" + nameEmployee + " ExtraHours OUT on date: " +
                                                       movementDate
                                        , workCode, tnaEvent, reasonDto);
                                    }
                                }
                                return true;
                            }
                            // Only earlier types outside the six ids get here. Nothing is written.
                            AddLogInformation("UNABLE TO IDENTIFY MOVIMENT TYPE (" + typeOfMoviment + ") line 2707 . " + idEmployees, 1);
                            return false;
                        }
                    }
                }
            }

            //NO SCHEDULE OR MOVEMENT NOT HANDLED ABOVE
            if (lastMovement.Rows.Count == 0)
            {
                // The fallback with no earlier movement handles only attState 0, written as
                // efbee471, and 1, written as 537680e4. Values 2 and 3 are accepted by the
                // scheduled rules but fall through to the final false here.
                if (attState == 0)
                {
                    // EXTRAS HOURS IN
                    if (update)
                    {
                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                        // Example: on a holiday, attState 0 with no earlier row is updated to
                        // efbee471 at the clocked time. Isento, the windows and both parameters
                        // are not read on this path, and the schedule object is still passed to
                        // UpdateMovement.
                        UpdateMovement(movementDate, idEmployees, "efbee471-0088-4938-b963-2d3ef7b63a55",
                            schedule, reasonDto);
                    }
                    else
                    {
                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                            "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                            "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate
                            , workCode, tnaEvent, reasonDto);
                    }

                    return true;
                }
                else if (attState == 1)
                {
                    //EXTRAS HOURS OUT
                    if (update)
                    {
                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                        // Example: on a vacation day, an exit with attState 1 and no earlier row
                        // is updated to 537680e4 at the clocked time. The flag plays no part, so
                        // 15fdeb65 is never written here.
                        UpdateMovement(movementDate, idEmployees, "537680e4-965b-4464-a75d-9571fca36bb5",
                            schedule, reasonDto);
                    }
                    else
                    {
                        Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                        AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                            "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, String.Empty,
                            "Employee -" + nameEmployee + " EXTRA HOURS OUT on date: " + movementDate
                            , workCode, tnaEvent, reasonDto);
                    }

                    return true;
                }
            }
            else
            {
                // "-1" matches none of the type ids tested below. If reading the column throws,
                // the exception is swallowed and the event ends at the ERROR FINDING MOVIMENT TYPE
                // log with false, not with an exception.
                var lastMovementType = "-1";
                // On a scheduled day, control reaches here only after the schedule block has
                // already read the same column without a try. The guard therefore matters mainly
                // for unscheduled, vacation and holiday events. dateOfMoviment is not read on the
                // fallback, so a missing or unparsable date does not stop it.
                try
                {
                    // A missing movimentType column makes the DataRow indexer throw an
                    // ArgumentException. The catch below swallows it and leaves the -1 default.
                    lastMovementType = lastMovement.Rows[0]["movimentType"].ToString();
                }
                catch (Exception) { }
                // On the fallback, entries are always efbee471 after any of the six known types.
                // Neither the flag nor the windows are consulted.
                if (attState == 0 || attState == 2)
                {
                    if (lastMovementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                     || lastMovementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                    {
                        //EXTRAS HOURS IN
                        if (update)
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                            // Example: on a holiday, an earlier 47dbbf47 at 08:00 and a new entry
                            // at 13:00 give efbee471 at 13:00. A repeated entry is typed as extra
                            // time, not as a break start.
                            UpdateMovement(movementDate, idEmployees,
                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                        }
                        else
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                                "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate
                                , workCode, tnaEvent, reasonDto);
                        }

                        return true;
                    }
                    else if (lastMovementType == "efbee471-0088-4938-b963-2d3ef7b63a55")
                    {
                        //EXTRAS HOURS IN
                        if (update)
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                            // Example: efbee471 at 09:00 and another entry at 11:00 give a second
                            // efbee471 at 11:00. The fallback requires no exit between them.
                            UpdateMovement(movementDate, idEmployees,
                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                        }
                        else
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                                "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate
                                , workCode, tnaEvent, reasonDto);
                        }

                        return true;
                    }
                    else if (lastMovementType == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                          || lastMovementType == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                          || lastMovementType == "537680e4-965b-4464-a75d-9571fca36bb5")
                    {
                        //EXTRAS HOURS IN
                        if (update)
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                            // Example: 15fdeb65 at 12:00 and an entry at 13:00 on an unscheduled
                            // day give efbee471 at 13:00.
                            UpdateMovement(movementDate, idEmployees,
                                "efbee471-0088-4938-b963-2d3ef7b63a55", schedule, reasonDto);
                        }
                        else
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursIN");
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                "efbee471-0088-4938-b963-2d3ef7b63a55", idDevice, String.Empty,
                                "Employee -" + nameEmployee + " EXTRA HOURS IN  on date: " + movementDate
                                , workCode, tnaEvent, reasonDto);
                        }

                        return true;
                    }
                }
                else if (attState == 1 || attState == 3)

                {
                    // On the fallback, an exit after an entry or break start is the 15fdeb65
                    // schedule exit. After any exit type or efbee471 it is 537680e4.
                    if (lastMovementType == "47dbbf47-5a16-4c7b-85eb-f85f88e83cce"
                     || lastMovementType == "e1129b5a-e175-4e50-8a4c-01a4f89d5a53")
                    {
                        //SCHEDULE OUT
                        if (update)
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                            // Example: 47dbbf47 at 08:00 and an exit at 16:00 on a day without a
                            // schedule give 15fdeb65 at 16:00. This is the only fallback case that
                            // writes the schedule exit.
                            UpdateMovement(movementDate, idEmployees,
                                "15fdeb65-f005-4af2-bce3-b65007b2044a", schedule, reasonDto);
                        }
                        else
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "scheduleOUT");
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                "15fdeb65-f005-4af2-bce3-b65007b2044a", idDevice, String.Empty,
                                "Employee -" + nameEmployee + " SCHEDULE OUT  on date: " + movementDate
                                , workCode, tnaEvent, reasonDto);
                        }

                        return true;
                    }
                    else if (lastMovementType == "15fdeb65-f005-4af2-bce3-b65007b2044a"
                          || lastMovementType == "0570cc01-35b1-4060-a64b-dc047fcb5276"
                          || lastMovementType == "537680e4-965b-4464-a75d-9571fca36bb5")
                    {
                        //EXTRAS HOURS OUT
                        if (update)
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                            // Example: 15fdeb65 at 12:00 and another exit at 18:00 give 537680e4
                            // at 18:00. The flag is not read, so the fallback never turns this
                            // into 15fdeb65.
                            UpdateMovement(movementDate, idEmployees,
                                "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                        }
                        else
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, String.Empty,
                                "Employee -" + nameEmployee + " EXTRA HOURS OUT  on date: " + movementDate
                                , workCode, tnaEvent, reasonDto);
                        }

                        return true;
                    }
                    else if (lastMovementType == "efbee471-0088-4938-b963-2d3ef7b63a55")
                    {
                        //EXTRAS HOURS OUT
                        if (update)
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                            // Example: efbee471 at 09:00 and an exit at 17:00 on a holiday give
                            // 537680e4 at 17:00.
                            UpdateMovement(movementDate, idEmployees,
                                "537680e4-965b-4464-a75d-9571fca36bb5", schedule, reasonDto);
                        }
                        else
                        {
                            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "extraHoursOUT");
                            AddMovement(movementDate, idEmployees, nameEmployee, schedule.IdSchedules.ToString(),
                                "537680e4-965b-4464-a75d-9571fca36bb5", idDevice, String.Empty,
                                "Employee -" + nameEmployee + " EXTRA HOURS OUT  on date: " + movementDate
                                , workCode, tnaEvent, reasonDto);
                        }

                        return true;
                    }
                }

                // Reached for unknown earlier types, including the "-1" default, and for attState
                // values other than 0 to 3. Both values are logged.
                AddLogInformation(
                    "ERROR FINDING MOVIMENT TYPE... " + attState + " OR LAST moviment type " + lastMovementType, 1);
                // This false follows a log entry that records attState and the earlier type. The
                // final return below, for calls with no earlier movement, writes only a debug
                // line.
                return false;
            }
            // Reached only when there is no earlier movement and attState is neither 0 nor 1, for
            // example 2 or 3 on a day without a schedule. Nothing is written on this path.
            Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "New ProccessManualMovements end: idDevice: " + idDevice + "; enrollNumber: " + enrollNumber + "; date: " + movementDate);
            // Only this exit of the method writes the end-of-call debug line. Every earlier return
            // skips it, so its absence from the log does not mean the call failed.
            return false;
        }
        #endregion
    }
}
