/*
 * Links one access zone to one device as a row of AccessZonesDevices. Both foreign ids start as
 * Guid.Empty, while the row's own key gets a fresh Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AccessZonesDevices")]
    public class AccessZoneDeviceDto
    {
        [Key]
        public Guid IdAccessZonesDevices { get; set; } = Guid.NewGuid();
        public Guid IdAccessZones { get; set; } = Guid.Empty;
        public Guid IdDevices { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
