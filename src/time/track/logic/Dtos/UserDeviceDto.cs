/*
 * Join row tagged UsersDevices pairing a user with a device by Guid; an unset side defaults to
 * Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersDevices")]
    public class UserDeviceDto
    {
        [Key]
        public Guid IdUsersDevices { get; set; } = Guid.NewGuid();
        public Guid IdDevices { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
