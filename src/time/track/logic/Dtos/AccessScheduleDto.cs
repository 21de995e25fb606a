/*
 * A record for the AccessSchedules table. It holds a code, name, description and enable flag, plus
 * a Start and Stop DateTime that bound the schedule, and the usual timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AccessSchedules")]
    public class AccessScheduleDto
    {
        /// <summary>
        /// Guid.NewGuid as the default gives each new object its own key before it is stored. A
        /// loaded record overwrites it.
        /// </summary>
        [Key]
        public Guid IdAccessSchedules { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public bool Enable { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime Start { get; set; }
        public DateTime Stop { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
