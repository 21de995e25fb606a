/*
 * Defines a sport class in the SportClasses table, tied to an access zone and an employee, with a
 * code, name, description, start and stop times, a DaysWeek string and a user limit.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SportClasses")]
	public class SportClassDto
	{
		[Key]
		public Guid IdSportClasses { get; set; } = Guid.NewGuid();
		public Guid IdAccessZones { get; set; } = Guid.Empty;
		public Guid IdEmployees { get; set; } = Guid.Empty;
		public bool Enable { get; set; }
		public String Code { get; set; } = string.Empty;
		public String Name { get; set; } = string.Empty;
		public String Description { get; set; } = string.Empty;
		public DateTime Start { get; set; } = SharedUtils.GetMinimunDate();
		public DateTime Stop { get; set; } = SharedUtils.GetMinimunDate();
		public String DaysWeek { get; set; } = string.Empty;
		/// <summary>
		/// MaxUsers defaults to 1 rather than 0, and this class does not parse DaysWeek.
		/// </summary>
		public int MaxUsers { get; set; } = 1;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
