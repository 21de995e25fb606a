/*
 * Assigns a time zone to one employee on a device between StartDate and EndDate. Both dates start
 * at SharedUtils.GetMinimunDate(), and DoorsInBio is an int that starts at 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TimeZonesEmployeesSchedules")]
    public class TimeZoneEmployeeScheduleDto
    {
        [Key]
        public Guid IdTimeZonesEmployeesSchedules { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Every link starts as Guid.Empty, so a new row refers to nothing until its ids are set.
        /// </summary>
        public Guid IdTimeZones { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public int DoorsInBio { get; set; } = 0;
        public Guid IdDevices { get; set; } = Guid.Empty;
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
