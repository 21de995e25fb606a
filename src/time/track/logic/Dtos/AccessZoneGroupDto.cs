/*
 * Links one access zone to one group as a row of AccessZonesGroups. Both foreign ids start as
 * Guid.Empty, while the row's own key gets a fresh Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AccessZonesGroups")]
    public class AccessZoneGroupDto
    {
        [Key]
        public Guid IdAccessZonesGroups { get; set; } = Guid.NewGuid();
        public Guid IdAccessZones { get; set; } = Guid.Empty;
        public Guid IdGroups { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
