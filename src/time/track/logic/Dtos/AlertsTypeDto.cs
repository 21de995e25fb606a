/*
 * A record for the AlertsType table. It holds a name, a ResourceKey string and an IsTime flag,
 * plus a fresh Guid key and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AlertsType")]
    public class AlertsTypeDto
    {
        [Key]
        public Guid IdAlertsType { get; set; } = Guid.NewGuid();
        public bool IsTime { get; set; }
        public string Name { get; set; } = string.Empty;
        public string ResourceKey { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
