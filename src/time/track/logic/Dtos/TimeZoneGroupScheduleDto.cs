/*
 * Follows the employee form of this schedule but links a time zone to a group through IdGroups,
 * with the same device, date range and DoorsInBio fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TimeZonesGroupsSchedules")]
    public class TimeZoneGroupScheduleDto
    {
        [Key]
        public Guid IdTimeZonesGroupsSchedules { get; set; } = Guid.NewGuid();
        public Guid IdTimeZones { get; set; } = Guid.Empty;
        public Guid IdGroups { get; set; } = Guid.Empty;
        public int DoorsInBio { get; set; } = 0;
        public Guid IdDevices { get; set; } = Guid.Empty;
        /// <summary>
        /// Both dates start at the same SharedUtils.GetMinimunDate() value, so a new row's start
        /// and end are equal until set.
        /// </summary>
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
