/*
 * Describes a room within a space for the Rooms table, with minimum and maximum durations, a time
 * zone reference, a validity window, a name and a code.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("Rooms")]
	public class RoomDto
	{
		[Key]
		public Guid IdRooms { get; set; } = Guid.NewGuid();
		public Guid IdSpaces { get; set; } = Guid.Empty;
		public bool Active { get; set; } = false;
		/// <summary>
		/// Both durations default to 0, and this class enforces no unit and no ordering between
		/// them.
		/// </summary>
		public int MinDuration { get; set; } = 0;
		public int MaxDuration { get; set; } = 0;
		public Guid IdTimeZones { get; set; } = Guid.Empty;
		public int OnlyAllowReservationWithSpacePlaceReservationTime { get; set; } = 0;
		public int NumberTicketsOnHold { get; set; } = 0;
		public String Name { get; set; } = string.Empty;
		/// <summary>
		/// StartDate and EndDate both start at the value SharedUtils.GetMinimunDate() returns, so
		/// they share the same value until a caller sets them.
		/// </summary>
		public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
		public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
		public String Code { get; set; } = string.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
