/*
 * Defines a named, coded sequence of schedules in the ScheduleSequence table, with a day count and
 * an Enable flag; SsElementDto rows point back to it through IdScheduleSequence.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("ScheduleSequence")]
	public class ScheduleSequenceDto
	{
		[Key]
		public Guid IdScheduleSequence { get; set; } = Guid.NewGuid();
		public String Code { get; set; } = string.Empty;
		public String Name { get; set; } = string.Empty;
		public int NumberDays { get; set; }
		public bool Enable { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
