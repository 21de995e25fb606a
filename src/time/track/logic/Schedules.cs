using System;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// A schedule, either by its id or as an employee has it on a date. The employee's schedule of a
    /// date is the one Core works out (profile, scale, schedule change and swap request, with the
    /// day window and breaks set).
    /// </summary>
    public class Schedules
    {
        private readonly Logic _logic;

        public ScheduleDto SchedulesDto { get; set; }

        public Schedules(Logic logic)
        {
            _logic = logic;
        }

        public Schedules(Logic logic, string idSchedule) : this(logic)
        {
            SchedulesDto = _logic.Database.GetScheduleDto(Guid.Parse(idSchedule)) ?? new ScheduleDto();
        }

        /// <summary>
        /// Callers pass one or four flags; they change nothing, as the schedule Core works out
        /// already carries its breaks, day window and exempt times.
        /// </summary>
        public Schedules(Logic logic, string idEmployee, DateTime date, params bool[] options) : this(logic)
        {
            SchedulesDto = _logic.Core.GetScheduleFromDate(Guid.Parse(idEmployee), date);
        }

        /// <summary>
        /// True when the employee has a working schedule on the date. dtSchedule is that schedule's
        /// Schedules row.
        /// </summary>
        public bool HasEmployeeSchedule(string idEmployee, DateTime date, out DataTable dtSchedule, out bool changedSchedule, out bool schoolSchedule)
        {
            ScheduleDto schedule = _logic.Core.GetScheduleFromDate(Guid.Parse(idEmployee), date);
            dtSchedule = _logic.DbMethods.GetSchedule(schedule.IdSchedules.ToString());
            changedSchedule = schedule.ChangedSchedule;
            schoolSchedule = schedule.SchoolSchedule;
            return schedule.EmployeeHasSchedule;
        }

        /// <summary>
        /// Places the schedule's breaks inside the day window from startOfDay to endOfDay, as Core
        /// does for an employee's schedule.
        /// </summary>
        public void LoadScheduleBreaks(DateTime startOfDay, DateTime endOfDay)
        {
            SchedulesDto.BreaksList = _logic.AuxiliarTables.Breaks.Where(x => x.IdSchedules == SchedulesDto.IdSchedules).Select(x => SharedUtils.DeepClone(x)).ToList();
            foreach (BreakDto b in SchedulesDto.BreaksList)
            {
                b.EntryHourDate = SharedUtils.CorrectDate(b.ExitHour, startOfDay, endOfDay);
                b.ExitHourDate = SharedUtils.CorrectDate(b.EntryHour, startOfDay, endOfDay);
                b.StartEntryHourDate = b.EntryHourDate.Add(-b.StartEntryHour.TimeOfDay);
                b.StopEntryHourDate = b.EntryHourDate.Add(b.StopEntryHour.TimeOfDay);
                b.StartExitHourDate = b.ExitHourDate.Add(-b.StartExitHour.TimeOfDay);
                b.StopExitHourDate = b.ExitHourDate.Add(b.StopExitHour.TimeOfDay);
                b.TsInterval = b.ExitHourDate - b.EntryHourDate;
                b.TsDuration = b.Duration.TimeOfDay;
            }
        }

        /// <summary>
        /// "HH:mm - HH:mm" of the entry and exit, or empty on a day without a schedule.
        /// </summary>
        public string GetStartStopSchedule()
        {
            if (!SchedulesDto.EmployeeHasSchedule)
                return "";
            return SchedulesDto.EntryHour.ToString("HH:mm") + " - " + SchedulesDto.ExitHour.ToString("HH:mm");
        }
    }
}
