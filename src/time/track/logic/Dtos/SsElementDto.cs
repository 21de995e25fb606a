/*
 * Ties a schedule to a schedule sequence, with an integer Number, in the SSElement table.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SSElement")]
	public class SsElementDto
	{
		[Key]
		public Guid IdSsElement { get; set; } = Guid.NewGuid();
		/// <summary>
		/// Both references start as random Guids rather than Guid.Empty, so they refer to nothing
		/// until set.
		/// </summary>
		public Guid IdScheduleSequence { get; set; } = Guid.NewGuid();
		public Guid IdSchedule { get; set; } = Guid.NewGuid();
		public int Number { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
