/*
 * Links one room to one device in the RoomsDevices table; both references start as Guid.Empty,
 * while the row key is a fresh random Guid for each instance.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("RoomsDevices")]
	public class RoomDeviceDto
	{
		[Key]
		public Guid IdRoomsDevices { get; set; } = Guid.NewGuid();
		public Guid IdRooms { get; set; } = Guid.Empty;
		public Guid IdDevices { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
