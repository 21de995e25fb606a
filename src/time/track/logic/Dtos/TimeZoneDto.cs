/*
 * Holds a named time zone with a fresh Guid key, an Active flag that starts true, and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TimeZones")]
    public class TimeZoneDto
    {
        [Key]
        public Guid IdTimeZones { get; set; } = Guid.NewGuid();
        public bool Active { get; set; } = true;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Number is NotMapped, so it stays outside the column mapping and starts at 0 on every new
        /// instance.
        /// </summary>
        [NotMapped]
        public int Number { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
