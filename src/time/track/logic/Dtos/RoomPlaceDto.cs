/*
 * Names one place inside a room, stored in the RoomsPlaces table; IdRooms starts as Guid.Empty and
 * must be set to tie the place to a room.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("RoomsPlaces")]
	public class RoomPlaceDto
	{
		[Key]
		public Guid IdRoomsPlaces { get; set; } = Guid.NewGuid();
		public Guid IdRooms { get; set; } = Guid.Empty;
		public String Name { get; set; } = string.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
