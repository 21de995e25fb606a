/*
 * Device command record with the command text and a description. It is tied to a command type, a
 * device and a user through IdCommandsDevicesType, IdDevices and IdUsers, and its Guid key is
 * generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CommandsDevices")]
    public class CommandsDeviceDto
    {
        [Key]
        public Guid IdCommandsDevices { get; set; } = Guid.NewGuid();
        public string Command { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public Guid IdCommandsDevicesType { get; set; }
        public Guid IdDevices { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
