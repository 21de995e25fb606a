/*
 * Device brand record with a name and an image URL, both empty by default. It has a Guid key
 * generated on construction, plus creation, update and deletion stamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("DevicesTypeBrand")]
    public class DeviceTypeBrandDto
    {
        [Key]
        public Guid IdDevicesTypeBrand { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string ImageUrl { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
