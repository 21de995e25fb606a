/*
 * Assigns a time zone to one visitor on a device through IdVisitors, with the same date range and
 * DoorsInBio fields as the employee and group forms.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TimeZonesVisitorsSchedules")]
    public class TimeZoneVisitorScheduleDto
    {
        [Key]
        public Guid IdTimeZonesVisitorsSchedules { get; set; } = Guid.NewGuid();
        /// <summary>
        /// All three links start as Guid.Empty, and both dates start at
        /// SharedUtils.GetMinimunDate().
        /// </summary>
        public Guid IdTimeZones { get; set; } = Guid.Empty;
        public Guid IdVisitors { get; set; } = Guid.Empty;
        public Guid IdDevices { get; set; } = Guid.Empty;
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public int DoorsInBio { get; set; } = 0;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
