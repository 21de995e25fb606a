/*
 * Records one AccessZonesCapacityLog entry: a status code plus the current and maximum capacity of
 * one access zone.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AccessZonesCapacityLog")]
    public class AccessZoneCapacityLogDto
    {
        [Key]
        public Guid IdAccessZonesCapacityLog { get; set; } = Guid.NewGuid();
        public int Status { get; set; }
        public int ActualCapacity { get; set; }
        public int ActualMaxCapacity { get; set; }
        /// <summary>
        /// Starts as Guid.Empty, so a log built without it refers to no zone.
        /// </summary>
        public Guid IdAccessZones { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
