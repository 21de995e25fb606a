/*
 * Describes a space in the Spaces table with a time zone, an active flag, a name, duration limits,
 * cancellation settings, a validity window, a count of tickets on hold and a code.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("Spaces")]
	public class SpaceDto
	{
		[Key]
		public Guid IdSpaces { get; set; } = Guid.NewGuid();
		public Guid IdTimeZones { get; set; } = Guid.Empty;
		public bool Active { get; set; } = false;
		public String Name { get; set; } = string.Empty;
		public int MinDuration { get; set; } = 0;   
		public int MaxDuration { get; set; } = 0;
		/// <summary>
		/// AllowCancellations starts false, and TimeToCancel, TimeToReservation and every other
		/// integer in this class start at 0; the class gives no unit for any of them.
		/// </summary>
		public bool AllowCancellations { get; set; } = false;
		public int TimeToCancel { get; set; } = 0;
		public int TimeToReservation { get; set; } = 0;
		public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
		public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
		public int NumberTicketsOnHold { get; set; } = 0;
		public String Code { get; set; } = string.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
