/*
 * Maps each weekday of one time zone, plus holidays, to a nullable Guid: one field per day from
 * Sun to Sat, plus Hol.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TimeZonesSchedules")]
    public class TimeZoneScheduleDto
    {
        [Key]
        public Guid IdTimeZonesSchedules { get; set; } = Guid.NewGuid();
        public Guid IdTimeZones { get; set; } = Guid.Empty;
        /// <summary>
        /// Each day defaults to null rather than Guid.Empty, so HasValue tells an unset day apart
        /// from any assigned id.
        /// </summary>
        public Guid? Sun { get; set; } = null;
        public Guid? Mon { get; set; } = null;
        public Guid? Tue { get; set; } = null;
        public Guid? Wed { get; set; } = null;
        public Guid? Thu { get; set; } = null;
        public Guid? Fri { get; set; } = null;
        public Guid? Sat { get; set; } = null;
        public Guid? Hol { get; set; } = null;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
