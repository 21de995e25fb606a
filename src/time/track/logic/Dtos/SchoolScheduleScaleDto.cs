/*
 * Gives one employee a date range in the SchoolSchedulesScales table and, for each weekday from
 * Monday to Sunday, a string of school schedules.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SchoolSchedulesScales")]
	public class SchoolScheduleScaleDto
	{
		[Key]
		public Guid IdSchoolSchedulesScales { get; set; } = Guid.NewGuid();
		public Guid IdEmployees { get; set; } = Guid.Empty;
		/// <summary>
		/// Both ends of the range start at SharedUtils.GetMinimunDate().
		/// </summary>
		public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
		public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
		/// <summary>
		/// The seven weekday strings all default to empty, and this class does not parse or check
		/// what they contain.
		/// </summary>
		public String MondaySchoolSchedules { get; set; } = "";
		public String TuesdaySchoolSchedules { get; set; } = "";
		public String WednesdaySchoolSchedules { get; set; } = "";
		public String ThursdaySchoolSchedules { get; set; } = "";
		public String FridaySchoolSchedules { get; set; } = "";
		public String SaturdaySchoolSchedules { get; set; } = "";
		public String SundaySchoolSchedules { get; set; } = "";
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
