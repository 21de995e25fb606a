/*
 * Door configuration for a device, linked to it through IdDevices. DoorName and DoorNumber are
 * both strings, DoorNumber included, and default to empty; the Guid key is generated on
 * construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("DevicesInbioConfiguration")]
    public class DeviceInbioConfigurationDto
    {
        [Key]
        public Guid IdDevicesInbioConfiguration { get; set; } = Guid.NewGuid();
        public string DoorName { get; set; } = string.Empty;
        public string DoorNumber { get; set; } = string.Empty;
        public Guid IdDevices { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
