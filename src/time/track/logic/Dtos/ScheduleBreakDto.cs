/*
 * Joins a schedule to a break in the SchedulesBreaks table; unlike most link rows here, both
 * IdSchedules and IdBreaks start as random Guids, not Guid.Empty.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SchedulesBreaks")]
	public class ScheduleBreakDto
	{
		[Key]
		public Guid IdSchedulesBreaks { get; set; } = Guid.NewGuid();
		public Guid IdSchedules { get; set; } = Guid.NewGuid();
		public Guid IdBreaks { get; set; } = Guid.NewGuid();
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
