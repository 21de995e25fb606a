/*
 * Device command type record with only a Guid key, new for each instance, plus creation, update
 * and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CommandsDevicesType")]
    public class CommandsDevicesTypeDto
    {
        [Key]
        public Guid IdCommandsDevicesType { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
