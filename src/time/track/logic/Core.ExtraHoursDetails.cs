/*
 * Works out how a day's extra hours are split into timed intervals and saves them, and adjusts the
 * day's summary for tolerance windows, the monthly lateness limit, and late entries or early
 * exits. SaveWorkResumeExtraHoursDetails reads workResume.ExtraHoursTimeSpan as it stands when
 * called. The two tolerance methods only change the saved intervals if they have already reduced
 * that value. HandleLateEntryOrEarlyExit and HandleBreakEntry set workResume.Late and
 * LateTimeTimeSpan, which HandleMaxLateMonth reads. The absence handlers share listAbsencesOfDay
 * and the running tsTotalAbsences, passed by ref, and add to them through CheckIfCanAddAbsence.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {
    /// <summary>
    /// Spreads the day's extra minutes over concrete time intervals taken from the movements and
    /// syncs them with the stored detail rows. An interval that already exists with the same start
    /// and end is kept by setting its toDelete to 0. A new interval is inserted. At the end, rows
    /// whose toDelete still reads "1" are deleted. Nothing happens unless haveInfo is true and
    /// workResume is not null.
    /// </summary>
    public void SaveWorkResumeExtraHoursDetails(bool haveInfo, WorkResumeDto workResume, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList)
        {
            if (haveInfo)
            {
                if (workResume != null)
                {
                    // Loads the stored intervals once. Every lookup below runs against this
                    // in-memory table, and the final delete pass walks its toDelete flags.
                    DataTable details = _logic.DbMethods.GetWorkResumeExtraHoursDetails(workResume.IdWorkResume.ToString());
                    // The cast truncates any seconds, so an ExtraHoursTimeSpan of 1:30:45 gives
                    // 90. This counter holds the minutes still to be placed, and each branch below
                    // takes from it.
                    int totalMinutes = (int)workResume.ExtraHoursTimeSpan.TotalMinutes;
                    if (totalMinutes > 0)
                    {
                        // A new summary gets status true only when extra hours need no approval.
                        // An existing summary keeps its current approval flag, so re-saving does
                        // not reset it.
                        bool status = workResume.IsNew ? !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired : workResume.ExtraHoursAproved;
                        // With a schedule on a normal day, extra time is found by comparing
                        // movements with the schedule. Otherwise the else branch fills entry/exit
                        // pairs from the start of the day.
                        if (schedule.EmployeeHasSchedule && !workResume.IsHoliday)
                        {
                            if (todayTimeMovementsList != null)
                            {
                                // The last movement's time, with the seconds setting applied, is
                                // the anchor for any minutes still unplaced when the loop ends.
                                var endOfDay = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[todayTimeMovementsList.Count - 1]);
                                // The loop body may add 1 to i to skip a movement it has already
                                // used as the partner of the current one. The loop stops early
                                // once totalMinutes reaches 0.
                                for (int i = 0; i < todayTimeMovementsList.Count; i++)
                                {
                                    var movement = todayTimeMovementsList[i];
                                    var movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);
                                    var isLastMovement = i == (todayTimeMovementsList.Count - 1);
                                    // Checks for an entry that counts as early, that is, before
                                    // the scheduled entry.
                                    if (SharedUtils.IsEntryMovement(movement.MovimentType))
                                    {
                                        // An entry counts as early when it is before
                                        // StartEntryHourDate. When
                                        // ExtraHoursDiscountTolerancePeriod is off, any entry
                                        // before EntryHourDate also counts. With the flag on,
                                        // entries inside the tolerance window are left out, which
                                        // matches the time ApplyExtraHoursDiscountTolerance
                                        // subtracts. A following movement is required.
                                        if (i + 1 < todayTimeMovementsList.Count && (movementDate < schedule.StartEntryHourDate || (movementDate < schedule.EntryHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod)))
                                        {
                                            var nextMovement = todayTimeMovementsList[i + 1];
                                            var nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextMovement);
                                            // The person was still present at the scheduled entry,
                                            // so the early part runs from the entry up to
                                            // EntryHourDate.
                                            if (nextMovementDate > schedule.EntryHourDate)
                                            {
                                                // For example, an entry at 07:30 with EntryHourDate
                                                // 08:00 gives a timeDiff of 30.
                                                int timeDiff = (int)(schedule.EntryHourDate - movementDate).TotalMinutes;
                                                if (totalMinutes >= timeDiff)
                                                {
                                                    // Durations are stored as a time of day on a fixed
                                                    // date. For example, 30 minutes becomes 2000-01-01
                                                    // 00:30.
                                                    var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(timeDiff);
                                                    // Finds the stored interval with exactly this start
                                                    // and end. A match is kept by clearing its toDelete
                                                    // flag, and a missing one is inserted.
                                                    DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(schedule.EntryHourDate)));
                                                    if (detail.Length == 0)
                                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), movementDate, schedule.EntryHourDate, hoursDiffDate, status);
                                                    else
                                                        detail[0]["toDelete"] = 0;
                                                    totalMinutes -= timeDiff;
                                                }
                                                else
                                                {
                                                    // There are fewer minutes left than the early block,
                                                    // so only the first totalMinutes after the entry are
                                                    // recorded. For example, with 20 minutes left and an
                                                    // entry at 07:30, the interval is 07:30 to 07:50.
                                                    // After this, no minutes remain and the loop ends.
                                                    var endOvertimeDate = movementDate.AddMinutes(totalMinutes);
                                                    var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                    DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(endOvertimeDate)));
                                                    if (detail.Length == 0)
                                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), movementDate, endOvertimeDate, hoursDiffDate, status);
                                                    else
                                                        detail[0]["toDelete"] = 0;
                                                    totalMinutes = 0;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // The next movement is at or before the scheduled
                                                // entry. If it is an exit, the whole entry/exit pair
                                                // lies before the schedule and all of it can count
                                                // as extra.
                                                if (SharedUtils.IsExitMovement(nextMovement.MovimentType))
                                                {
                                                    int timeDiff = (int)(nextMovementDate - movementDate).TotalMinutes;
                                                    if (totalMinutes >= timeDiff)
                                                    {
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(timeDiff);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(nextMovementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), movementDate, nextMovementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes -= timeDiff;
                                                    }
                                                    else
                                                    {
                                                        var endBonusDate = movementDate.AddMinutes(totalMinutes);
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(movementDate), Utils.DateTimeToString(endBonusDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), movementDate, endBonusDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes = 0;
                                                        break;
                                                    }

                                                    // Moves past the exit just used, so the loop's own
                                                    // increment goes to the movement after it. This is
                                                    // only reached when the whole pair was recorded.
                                                    i++;
                                                }
                                            }
                                        }
                                    }
                                    else if (movement.MovimentType == Oids.idMovimentsTypeExitWork || movement.MovimentType == Oids.idMovimentsTypeExitExtraHours)
                                    {
                                        // Mirrors the entry test. An exit counts as late when it
                                        // is after StopExitHourDate, or after ExitHourDate when
                                        // the tolerance discount is off. A previous movement is
                                        // required.
                                        if (i > 0 && (movementDate > schedule.StopExitHourDate || (movementDate > schedule.ExitHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod)))
                                        {
                                            var previousMovement = todayTimeMovementsList[i - 1];
                                            var previousMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, previousMovement);
                                            // The movement before this exit is before the
                                            // scheduled exit, so the stay runs across
                                            // ExitHourDate.
                                            if (previousMovementDate < schedule.ExitHourDate)
                                            {
                                                // On the final movement, all remaining minutes are
                                                // placed to end exactly at this exit. The span is
                                                // built from totalMinutes itself, so the first
                                                // branch records it in full and leaves 0.
                                                if (isLastMovement)
                                                {
                                                    // For example, with an exit at 18:40 and 50 minutes
                                                    // left, the interval is 17:50 to 18:40. It may begin
                                                    // before ExitHourDate if more minutes remain than
                                                    // the time after the schedule.
                                                    var startOvertimeDate = movementDate.AddMinutes(-totalMinutes);
                                                    var diffMinutes = (int)(movementDate - startOvertimeDate).TotalMinutes;
                                                    if (totalMinutes >= diffMinutes)
                                                    {
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(diffMinutes);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(startOvertimeDate), Utils.DateTimeToString(movementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), startOvertimeDate, movementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes -= diffMinutes;
                                                    }
                                                    else
                                                    {
                                                        var startOvertimeDate2 = movementDate.AddMinutes(-totalMinutes);
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                        var detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(startOvertimeDate2), Utils.DateTimeToString(movementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), startOvertimeDate2, movementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes = 0;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // When this is not the last movement, only the time
                                                    // after ExitHourDate counts. For example, an exit at
                                                    // 17:45 with ExitHourDate 17:00 gives 45 minutes.
                                                    int diffMinutes = (int)(movementDate - schedule.ExitHourDate).TotalMinutes;
                                                    if (totalMinutes >= diffMinutes)
                                                    {
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(diffMinutes);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(schedule.ExitHourDate), Utils.DateTimeToString(movementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), schedule.ExitHourDate, movementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes -= diffMinutes;
                                                    }
                                                    else
                                                    {
                                                        var startOvertimeDate = movementDate.AddMinutes(-totalMinutes);
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(startOvertimeDate), Utils.DateTimeToString(movementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), startOvertimeDate, movementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes = 0;
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The previous movement is already at or after the
                                                // scheduled exit. If it is an entry, the whole
                                                // entry/exit pair lies after the schedule and all of
                                                // it can count as extra.
                                                if (SharedUtils.IsEntryMovement(previousMovement.MovimentType))
                                                {
                                                    int diffMinutes = (int)(movementDate - previousMovementDate).TotalMinutes;
                                                    if (totalMinutes >= diffMinutes)
                                                    {
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(diffMinutes);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(previousMovementDate), Utils.DateTimeToString(movementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), previousMovementDate, movementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes -= diffMinutes;
                                                    }
                                                    else
                                                    {
                                                        var startOvertimeDate2 = movementDate.AddMinutes(-totalMinutes);
                                                        var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                        DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(startOvertimeDate2), Utils.DateTimeToString(movementDate)));
                                                        if (detail.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), startOvertimeDate2, movementDate, hoursDiffDate, status);
                                                        else
                                                            detail[0]["toDelete"] = 0;
                                                        totalMinutes = 0;
                                                        break;
                                                    }

                                                    // Together with the loop increment, this also skips
                                                    // the movement that follows this exit.
                                                    i++;
                                                }
                                            }
                                        }
                                    }
                                    else if (movement.MovimentType == Oids.idMovimentsTypeExitForBreak)
                                    {
                                        // Break deviations are only looked at when the break hour
                                        // is not removed from the summary and a return movement
                                        // follows.
                                        if (!workResume.RemoveBreakHour && i + 1 < todayTimeMovementsList.Count)
                                        {
                                            // Picks the scheduled break that matches the time of
                                            // this exit. Without a matching break, no interval is
                                            // recorded, but the next movement is still skipped
                                            // below.
                                            var breakDto = GetCorrectBreak(schedule, movementDate);
                                            if (breakDto != null)
                                            {
                                                var nextMovement = todayTimeMovementsList[i + 1];
                                                var nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextMovement);
                                                var realBreakDuration = nextMovementDate - movementDate;
                                                // Only the time-of-day part of Duration is used as
                                                // the expected break length.
                                                var expectedBreakDuration = new TimeSpan(breakDto.Duration.Hour, breakDto.Duration.Minute, breakDto.Duration.Second);
                                                // The two checks below only run when the real break
                                                // lasted longer than the expected duration.
                                                if (realBreakDuration > expectedBreakDuration)
                                                {
                                                    // Leaving for the break after the break window
                                                    // opened counts as worked time. For example, with a
                                                    // window of 12:00 to 14:00, a duration of 1:00 and
                                                    // an exit at 12:15, the interval 12:00 to 12:15 is
                                                    // recorded.
                                                    if (movementDate > breakDto.EntryHourDate)
                                                    {
                                                        int diffMinutes = (int)(movementDate - breakDto.EntryHourDate).TotalMinutes;
                                                        if (totalMinutes >= diffMinutes)
                                                        {
                                                            var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(diffMinutes);
                                                            DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(breakDto.EntryHourDate), Utils.DateTimeToString(movementDate)));
                                                            if (detail.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), breakDto.EntryHourDate, movementDate, hoursDiffDate, status);
                                                            else
                                                                detail[0]["toDelete"] = 0;
                                                            totalMinutes -= diffMinutes;
                                                        }
                                                        else
                                                        {
                                                            var startOvertimeDate = movementDate.AddMinutes(-totalMinutes);
                                                            var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                            DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(startOvertimeDate), Utils.DateTimeToString(movementDate)));
                                                            if (detail.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), startOvertimeDate, movementDate, hoursDiffDate, status);
                                                            else
                                                                detail[0]["toDelete"] = 0;
                                                            totalMinutes = 0;
                                                            break;
                                                        }
                                                    }
                                                    // Returning before the window closes also counts.
                                                    // Continuing the example, a return at 13:50 records
                                                    // 13:50 to 14:00. Both pieces can come from the same
                                                    // break.
                                                    if (nextMovementDate < breakDto.ExitHourDate)
                                                    {
                                                        int diffMinutes = (int)(breakDto.ExitHourDate - nextMovementDate).TotalMinutes;
                                                        if (totalMinutes >= diffMinutes)
                                                        {
                                                            var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(diffMinutes);
                                                            DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(nextMovementDate), Utils.DateTimeToString(breakDto.ExitHourDate)));
                                                            if (detail.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), nextMovementDate, breakDto.ExitHourDate, hoursDiffDate, status);
                                                            else
                                                                detail[0]["toDelete"] = 0;
                                                            totalMinutes -= diffMinutes;
                                                        }
                                                        else
                                                        {
                                                            var endOvertimeDate = nextMovementDate.AddMinutes(totalMinutes);
                                                            var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                            DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(nextMovementDate), Utils.DateTimeToString(endOvertimeDate)));
                                                            if (detail.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), nextMovementDate, endOvertimeDate, hoursDiffDate, status);
                                                            else
                                                                detail[0]["toDelete"] = 0;
                                                            totalMinutes = 0;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Skips the return-from-break movement whenever this
                                            // branch ran, whether or not a break was found.
                                            i++;
                                        }
                                    }

                                    // Stops walking movements once every extra minute has been
                                    // placed.
                                    if (totalMinutes <= 0)
                                        break;
                                }

                                // Minutes the movement rules could not place are put just before
                                // the end of the day. For example, with 20 minutes left and a last
                                // movement at 18:00, the interval is 17:40 to 18:00.
                                if (totalMinutes > 0)
                                {
                                    var startOvertimeDate = endOfDay.AddMinutes(-totalMinutes);
                                    var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                    DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(startOvertimeDate), Utils.DateTimeToString(endOfDay)));
                                    if (detail.Length == 0)
                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), startOvertimeDate, endOfDay, hoursDiffDate, status);
                                    else
                                        detail[0]["toDelete"] = 0;
                                }
                            }

                            // Deletes stored intervals that no pass above claimed. This runs even
                            // when the movement list is null, since it sits outside that check.
                            foreach (DataRow row in details.Rows)
                            {
                                if (row["toDelete"].ToString() == "1")
                                {
                                    _logic.DbMethods.DeleteWorkResumeExtraHoursById(row["idWorkResumeExtraHours"].ToString());
                                }
                            }
                        }
                        else
                        {
                            // With no schedule, or on a holiday, there is nothing to compare
                            // against. Extra minutes fill the entry/exit pairs from the first one
                            // onward.
                            if (todayTimeMovementsList != null)
                            {
                                for (int i = 0; i < todayTimeMovementsList.Count; i++)
                                {
                                    var movement = todayTimeMovementsList[i];
                                    var disTime = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);
                                    if (SharedUtils.IsEntryMovement(movement.MovimentType))
                                    {
                                        if (i + 1 < todayTimeMovementsList.Count)
                                        {
                                            var nextMovement = todayTimeMovementsList[i + 1];
                                            var nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextMovement);
                                            if (SharedUtils.IsExitMovement(nextMovement.MovimentType))
                                            {
                                                // Each entry followed by an exit gives its whole
                                                // length. For example, 09:00 to 12:00 takes 180
                                                // minutes from the counter.
                                                int timeDiff = (int)(nextMovementDate - disTime).TotalMinutes;
                                                if (totalMinutes >= timeDiff)
                                                {
                                                    var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(timeDiff);
                                                    DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(disTime), Utils.DateTimeToString(nextMovementDate)));
                                                    if (detail.Length == 0)
                                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), disTime, nextMovementDate, hoursDiffDate, status);
                                                    else
                                                        detail[0]["toDelete"] = 0;
                                                    totalMinutes -= timeDiff;
                                                }
                                                else
                                                {
                                                    // The last pair is only partly used. For example,
                                                    // with 40 minutes left and an entry at 14:00, the
                                                    // interval is 14:00 to 14:40.
                                                    var endBonusDate = disTime.AddMinutes(totalMinutes);
                                                    var hoursDiffDate = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                    DataRow[] detail = details.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(disTime), Utils.DateTimeToString(endBonusDate)));
                                                    if (detail.Length == 0)
                                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), disTime, endBonusDate, hoursDiffDate, status);
                                                    else
                                                        detail[0]["toDelete"] = 0;
                                                    // Leaves the loop without zeroing totalMinutes. That
                                                    // value is not read again before the delete pass.
                                                    break;
                                                }

                                                // Skips the exit that was just paired with this
                                                // entry.
                                                i++;
                                            }
                                        }
                                    }

                                    if (totalMinutes <= 0)
                                        break;
                                }
                            }

                            // Same delete pass as in the schedule branch, for rows that were not
                            // matched.
                            foreach (DataRow row in details.Rows)
                            {
                                if (row["toDelete"].ToString() == "1")
                                {
                                    _logic.DbMethods.DeleteWorkResumeExtraHoursById(row["idWorkResumeExtraHours"].ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        // has info but does not have extra hours
                        // delete
                        if (details.Rows.Count > 0)
                            _logic.DbMethods.DeleteWorkResumeExtraHours(workResume.IdWorkResume.ToString());
                    }
                }
            }
        }


        /// <summary>
        /// Removes from the extra hours any time spent inside the tolerance windows around the
        /// scheduled entry and exit. It only runs when ExtraHoursDiscountTolerancePeriod is on. It
        /// is skipped for exempt schedules, zero extra time, and full holidays not treated as
        /// normal days.
        /// </summary>
        private void ApplyExtraHoursDiscountTolerance(WorkResumeDto workResume, bool halfHoliday, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList)
        {
            // The skip covers three cases: Isento, zero extra seconds, and a full (non-half)
            // holiday. A full holiday is skipped unless HolidayAsNormalDayIfEmployeeHasSchedule is
            // on and the employee has a schedule.
            if (_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod && !(schedule.Isento || workResume.ExtraHoursTimeSpan.TotalSeconds == 0 || ((workResume.IsHoliday && !halfHoliday) && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule))))
            {
                if (schedule.EmployeeHasSchedule)
                {
                    foreach (var m in todayTimeMovementsList)
                    {
                        var date = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, m);
                        // A movement strictly inside the early window takes off its distance to
                        // EntryHourDate. For example, with a window of 07:45 to 08:00 and a
                        // movement at 07:50, 10 minutes are removed.
                        if (schedule.StartEntryHourDate < date && date < schedule.EntryHourDate)
                            workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(schedule.EntryHourDate.Subtract(date));
                        // A movement strictly inside the late window takes off its distance past
                        // ExitHourDate. For example, an exit at 17:05 with ExitHourDate 17:00
                        // removes 5 minutes.
                        if (schedule.ExitHourDate < date && date < schedule.StopExitHourDate)
                            workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(date.Subtract(schedule.ExitHourDate));
                    }
                }
            }
        }

        /// <summary>
        /// Takes full tolerance windows out of the extra hours for movements outside them. Each
        /// movement at or before StartEntryHourDate removes the whole early window. Each movement
        /// at or after StopExitHourDate removes the whole late window.
        /// </summary>
        private void RemoveToleranceTimeFromExtraHours(WorkResumeDto workResume, bool halfHoliday, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList)
        {
            // Because && binds tighter than ||, the skip applies when the schedule is Isento, or
            // when it is a full holiday without the holiday-as-normal-day rule applying. The
            // extra-time check is made separately below.
            if (_logic.Parameters.ParametersDto.RemoveToleranceTimeFromExtraHours && !(schedule.Isento || (workResume.IsHoliday && !halfHoliday) && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule)))
            {
                if (schedule.EmployeeHasSchedule)
                {
                    if (workResume.ExtraHoursTimeSpan.TotalSeconds > 0)
                    {
                        foreach (var m in todayTimeMovementsList)
                        {
                            var date = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, m);
                            // For example, with StartEntryHourDate 07:45 and EntryHourDate 08:00,
                            // an entry at 07:30 removes 15 minutes. The amount is the same however
                            // early the movement is, and it is subtracted once for every movement
                            // that qualifies.
                            if (date <= schedule.StartEntryHourDate)
                                workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(schedule.EntryHourDate.Subtract(schedule.StartEntryHourDate));
                            // Same rule at the end of the day, using the span from ExitHourDate to
                            // StopExitHourDate.
                            if (date >= schedule.StopExitHourDate)
                                workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(schedule.StopExitHourDate.Subtract(schedule.ExitHourDate));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Enforces the monthly lateness limit, in minutes, for a late day. If the limit is passed,
        /// it either adds a full-day absence or records a late absence for today's first entry.
        /// Which one depends on AddFullDayAbsenceOnMaxLate.
        /// </summary>
        private void HandleMaxLateMonth(Guid idEmployees, DateTime date, WorkResumeDto workResume, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (_logic.Parameters.ParametersDto.MaxLateMonth > 0 && workResume.Late)
            {
                // The range runs from the first day of the month at midnight to one second before
                // today, so today's stored summary is not counted twice.
                DateTime firstDateMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                DateTime lastDateMonth = date.Date.AddSeconds(-1);
                // Adds up the time-of-day minutes of each stored lateTime in the range, plus
                // today's late minutes. Stored lateness uses the same time-of-day duration
                // encoding as the extra hours.
                double totalLateMonth = _logic.DbMethods.GetWorkResume(firstDateMonth, lastDateMonth, idEmployees.ToString(), "", false, false, false, false, false, false).AsEnumerable().Sum(row => Convert.ToDateTime(row["lateTime"]).TimeOfDay.TotalMinutes) + workResume.LateTimeTimeSpan.TotalMinutes;
                if (totalLateMonth > _logic.Parameters.ParametersDto.MaxLateMonth)
                {
                    if (_logic.Parameters.ParametersDto.AddFullDayAbsenceOnMaxLate)
                    {
                        // The full-day absence is added only on the day the limit is first
                        // crossed. For example, with a limit of 60, 50 earlier minutes and 15
                        // today, 50 ≤ 60 and the absence is added. A later day starts above 60 and
                        // adds nothing.
                        if (totalLateMonth - workResume.LateTimeTimeSpan.TotalMinutes <= _logic.Parameters.ParametersDto.MaxLateMonth)
                        {
                            addFaultToAbsences(idEmployees, date, true, schedule.TsExpectedWorkHours, todayTimeMovementsList, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                    else
                    {
                        // Only the first entry movement is looked at. The loop breaks after it
                        // whether or not an absence was recorded.
                        foreach (MovementDto movement in todayTimeMovementsList)
                        {
                            if (SharedUtils.IsEntryMovement(movement.MovimentType))
                            {
                                var movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);
                                if (movementDate > schedule.EntryHourDate)
                                {
                                    // Records the lateness from the scheduled entry up to the
                                    // actual entry as a late absence.
                                    CheckIfCanAddAbsence(idEmployees, schedule.EntryHourDate, movementDate, Oids.idReasonsLate, true, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, null);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records absences for arriving late, leaving early, and break deviations, depending on
        /// which of the two fault parameters are on. It only runs for scheduled employees who are
        /// not exempt and not on holiday leave, on a working day that has movements.
        /// </summary>
        private void HandleLateEntryOrEarlyExit(Guid idEmployee, WorkResumeDto workResume, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            if (_logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit || _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)
            {
                if (schedule.EmployeeHasSchedule)
                {
                    // A holiday only counts as a working day when
                    // HolidayAsNormalDayIfEmployeeHasSchedule is on.
                    if (!workResume.IsHoliday || (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                    {
                        if (!schedule.Isento && !workResume.IsOnVacancies && todayTimeMovementsList.Count > 0)
                        {
                            // Any exception while working through the movements is logged and
                            // swallowed, so absences already added stay in place.
                            try
                            {
                                foreach (MovementDto movement in todayTimeMovementsList)
                                {
                                    var dateMoviment = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);
                                    // Only the first movement, and only if it is an entry, is
                                    // checked for a late arrival.
                                    if (SharedUtils.IsEntryMovement(movement.MovimentType) && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit && (todayTimeMovementsList.IndexOf(movement) == 0))
                                    {
                                        // Arrivals inside a fixed block may be moved to the
                                        // block's start before the comparison.
                                        AdjustForFixedSchedule(schedule, ref dateMoviment, true);
                                        if (dateMoviment > schedule.StopEntryHourDate)
                                        {
                                            // The late absence starts at EntryHourDate when the
                                            // tolerance counts toward lateness, and at
                                            // StopEntryHourDate otherwise. For example, with entry
                                            // 08:00, tolerance until 08:10 and arrival 08:25, that
                                            // is 25 or 15 minutes.
                                            var totalToApply = CheckIfCanAddAbsence(idEmployee, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? schedule.EntryHourDate : schedule.StopEntryHourDate, dateMoviment, Oids.idReasonsLate, true, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, null);
                                            // The late flag and time are only set here if the day
                                            // is not already marked late. An earlier mark keeps
                                            // its existing late time.
                                            if (!workResume.Late && totalToApply.TotalMinutes > 0)
                                            {
                                                workResume.Late = true;
                                                workResume.LateTimeTimeSpan = workResume.LateTimeTimeSpan.Add(totalToApply);
                                            }
                                        }
                                    }
                                    else if (SharedUtils.IsExitMovement(movement.MovimentType) && (todayTimeMovementsList.IndexOf(movement) == todayTimeMovementsList.Count - 1) && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit)
                                    {
                                        // Only the last movement, and only if it is an exit, is
                                        // checked for an early exit. Exits inside a fixed block
                                        // may be moved to the block's stop first.
                                        AdjustForFixedSchedule(schedule, ref dateMoviment, false);
                                        if (dateMoviment < schedule.StartExitHourDate)
                                        {
                                            // The early-exit absence runs from the exit to
                                            // ExitHourDate or to StartExitHourDate, depending on
                                            // ToleranceCountToEarlyExit.
                                            CheckIfCanAddAbsence(idEmployee, dateMoviment, _logic.Parameters.ParametersDto.ToleranceCountToEarlyExit ? schedule.ExitHourDate : schedule.StartExitHourDate, Oids.idReasonsEarlyExit, false, true, schedule, listAbsencesOfDay, ref tsTotalAbsences, null);
                                        }
                                    }
                                    else if (movement.MovimentType == Oids.idMovimentsTypeEntryAfterBreak && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)
                                    {
                                        // A return from a break is passed on with its unadjusted
                                        // time. HandleBreakEntry applies the fixed-block
                                        // adjustment itself.
                                        HandleBreakEntry(idEmployee, schedule, dateMoviment, movement, todayTimeMovementsList, workResume, listAbsencesOfDay, ref tsTotalAbsences);
                                    }
                                    else if (movement.MovimentType == Oids.idMovimentsTypeExitForBreak && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)
                                    {
                                        HandleBreakExit(idEmployee, schedule, dateMoviment, listAbsencesOfDay, ref tsTotalAbsences);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // When running in the cloud, the message starts with the client id
                                // so the log line can be traced to its tenant.
                                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error extraHoursDiscountTolerancePeriod, for employee(id):  " + idEmployee.ToString(), ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When FaultInCaseOfMissingFixedSchedule is on, a time strictly inside fixed block 1 or 2
        /// is moved to that block's start (isStart) or its stop. Block 2 is tested after block 1
        /// and uses the time that may already have been moved.
        /// </summary>
        private void AdjustForFixedSchedule(ScheduleDto schedule, ref DateTime dateMoviment, bool isStart)
        {
            if (_logic.Parameters.ParametersDto.FaultInCaseOfMissingFixedSchedule)
            {
                // For example, with block 1 from 10:00 to 12:00, an entry at 10:30 becomes 10:00.
                // An exit at 11:00 becomes 12:00.
                if (schedule.Fixed1 && dateMoviment > schedule.FixedStart1Date && dateMoviment < schedule.FixedStop1Date)
                    dateMoviment = isStart ? schedule.FixedStart1Date : schedule.FixedStop1Date;
                if (schedule.Fixed2 && dateMoviment > schedule.FixedStart2Date && dateMoviment < schedule.FixedStop2Date)
                    dateMoviment = isStart ? schedule.FixedStart2Date : schedule.FixedStop2Date;
            }
        }

        private void HandleBreakEntry(Guid idEmployee, ScheduleDto schedule, DateTime dateMoviment, MovementDto movement, List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // falta na saida do intervalo
            var breakDto = GetCorrectBreak(schedule, dateMoviment);
            // A return that matches no scheduled break produces no absence.
            if (breakDto != null)
            {
                // The break is chosen using the raw time. The fixed-block adjustment only affects
                // the lateness comparisons that follow.
                AdjustForFixedSchedule(schedule, ref dateMoviment, true);
                bool checkDiffSet = false;
                // Returning after the break's StopExitHourDate is lateness, counted from
                // ExitHourDate or from StopExitHourDate depending on ToleranceCountToLateEntry.
                if (dateMoviment > breakDto.StopExitHourDate)
                {
                    var totalToApply = CheckIfCanAddAbsence(idEmployee, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry
                        ? breakDto.ExitHourDate
                        : breakDto.StopExitHourDate, dateMoviment, Oids.idReasonsLate, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, null);
                    if (totalToApply.TotalMinutes > 0)
                    {
                        workResume.Late = true;
                        workResume.LateTimeTimeSpan = workResume.LateTimeTimeSpan.Add(totalToApply);
                        checkDiffSet = true;
                    }
                }
                // If no lateness was recorded by the window check, the break's actual length is
                // tested. This needs the movement just before to be the exit for the break.
                if (!checkDiffSet && todayTimeMovementsList.IndexOf(movement) > 0)
                {
                    if (todayTimeMovementsList[todayTimeMovementsList.IndexOf(movement) - 1].MovimentType == Oids.idMovimentsTypeExitForBreak)
                    {
                        var breakOutDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[todayTimeMovementsList.IndexOf(movement) - 1]);
                        var diff = dateMoviment - breakOutDate;
                        // Only the part of the break longer than its allowed duration counts.
                        if (diff > breakDto.TsDuration)
                        {
                            // The absence ends at the return and covers the excess. For example,
                            // leaving at 12:10 and returning at 13:25 with a 1:00 duration gives a
                            // 1:15 break, so 13:10 to 13:25 is recorded.
                            var totalToApply = CheckIfCanAddAbsence(idEmployee, dateMoviment.AddMinutes(-(diff - breakDto.TsDuration).TotalMinutes), dateMoviment, Oids.idReasonsLate, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences, null);
                            if (totalToApply.TotalMinutes > 0)
                            {
                                workResume.Late = true;
                                workResume.LateTimeTimeSpan = workResume.LateTimeTimeSpan.Add(totalToApply);
                            }
                        }
                    }
                }
            }
        }
    }
}
