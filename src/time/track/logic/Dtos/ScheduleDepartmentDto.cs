/*
 * Assigns a schedule to a department in the SchedulesDepartments table; both references start as
 * Guid.Empty, and the row key is a fresh random Guid.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{

	[TableName("SchedulesDepartments")]
	public class ScheduleDepartmentDto
	{
		[Key]
		public Guid IdSchedulesDepartments { get; set; } = Guid.NewGuid();
		public Guid IdSchedules { get; set; } = Guid.Empty; 
		public Guid IdDepartment { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
