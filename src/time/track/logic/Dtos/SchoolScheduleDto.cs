/*
 * Stores one school schedule line in the SchoolSchedules table, with a cost center, a number and
 * name, course fields, an academic group, a matter, a class section, a model, and a start and end
 * time.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SchoolSchedules")]
	public class SchoolScheduleDto
	{
		[Key]
		public Guid IdSchoolSchedules { get; set; } = Guid.NewGuid();
		public Guid IdCostCenter { get; set; } = Guid.Empty;
		public String Number { get; set; } = "";
		public String Name { get; set; } = "";
		public String CourseNumber { get; set; } = "";
		public String Course { get; set; } = "";
		public String AcademicGroup { get; set; } = "";
		public String Matter { get; set; } = "";
		/// <summary>
		/// StartTime and EndTime are full DateTime values, and both start at
		/// SharedUtils.GetMinimunDate() until a caller sets them.
		/// </summary>
		public DateTime StartTime { get; set; } = SharedUtils.GetMinimunDate();
		public DateTime EndTime { get; set; } = SharedUtils.GetMinimunDate();
		public String ClassSection { get; set; } = "";
		public String Model { get; set; } = "";
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
