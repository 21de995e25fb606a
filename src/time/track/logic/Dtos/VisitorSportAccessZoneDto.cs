/*
 * Row in VisitorsSportAccessZones that grants a visitor an access zone for a date range, with a
 * text balance and limits on classes and daily, weekly and monthly entries.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsSportAccessZones")]
    public class VisitorSportAccessZoneDto
    {
        [Key] public Guid IdVisitorsSportAccessZones { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public Guid IdAccessZones { get; set; } = Guid.Empty;

        public Guid IdType { get; set; } = Guid.Empty;

        /// <summary>
        /// This int Type sits beside the Guid IdType; both start at their zero value.
        /// </summary>
        public int Type { get; set; }

        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();

        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();

        /// <summary>
        /// Balance is text and starts at "-999" rather than empty.
        /// </summary>
        public string Balance { get; set; } = "-999";

        public int ClassesLimit { get; set; } = 0;

        public int DailyEntries { get; set; } = 0;

        public int WeekEntries { get; set; } = 0;

        public int MonthEntries { get; set; } = 0;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
