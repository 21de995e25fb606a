/*
 * Records a schedule change for one employee in the SchedulesChanges table, storing the schedules
 * before and after the change, a date, comments and an integer status.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
	[TableName("SchedulesChanges")]
	public class ScheduleChangeDto
	{
		[Key]
		public Guid IdSchedulesChange { get; set; } = Guid.NewGuid();
		public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
		public Guid IdEmployee { get; set; } = Guid.NewGuid();
		public Guid IdScheduleAfter { get; set; } = Guid.NewGuid();
		public Guid IdScheduleBefore { get; set; } = Guid.NewGuid();
		public String Comments { get; set; } = string.Empty;
		/// <summary>
		/// Day, Month and Year are stored separately from Date, and nothing in this class keeps
		/// them consistent with it.
		/// </summary>
		public int Day { get; set; }
		public int Month { get; set; }
		public int Year { get; set; }
		public int Status { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
		/// <summary>
		/// NotMapped keeps IsNew out of the table mapping, so the flag lives only on the object.
		/// </summary>
		[NotMapped]
		public bool IsNew { get; set; }
	}
}
