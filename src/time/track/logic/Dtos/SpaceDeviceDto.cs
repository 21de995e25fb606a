/*
 * Links a space to a device in the SpacesDevices table, in the same shape as RoomDeviceDto but for
 * a space; both references start as Guid.Empty.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SpacesDevices")]
	public class SpaceDeviceDto
	{
		[Key]
		public Guid IdSpacesDevices { get; set; } = Guid.NewGuid();
		public Guid IdSpaces { get; set; } = Guid.Empty;
		public Guid IdDevices { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
