/*
 * Carries one RFID card record mapped to the RfidCards table, with card number strings, a device
 * type reference, an active flag and audit timestamps.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("RfidCards")]
	public class RfidCardDto
	{
		[Key]
		public Guid IdRfidCards { get; set; } = Guid.NewGuid();
		public String Number { get; set; } = String.Empty;
		/// <summary>
		/// Starts as a random Guid, not Guid.Empty, so it matches no device type until a caller
		/// assigns one.
		/// </summary>
		public Guid IdDevicesType { get; set; } = Guid.NewGuid();
		public bool Active { get; set; }
		public int CustomID { get; set; }
		public String OriginalNumber { get; set; } = String.Empty;
		public String Balance { get; set; } = String.Empty;
		public String NumberIntegration { get; set; } = String.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
