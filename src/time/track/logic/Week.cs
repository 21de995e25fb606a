using System;

namespace time.track.logic
{
    /// <summary>
    /// A week from StartWeek to StopWeek, shown as "start - stop" in the week pickers.
    /// </summary>
    public class Week
    {
        public Week(Logic logic, DateTime startWeek, DateTime stopWeek)
        {
            StartWeek = startWeek;
            StopWeek = stopWeek;
        }

        public DateTime StartWeek { get; set; }
        public DateTime StopWeek { get; set; }

        public string WeekIntervalText => SharedUtils.DateTimeToStringOnlyDate(StartWeek) + " - " + SharedUtils.DateTimeToStringOnlyDate(StopWeek);
    }
}
