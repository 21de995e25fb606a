/*
 * Links a scale service to a schedule in the ScalesServicesSchedules table, with an employee
 * count, ten boolean flags and a compensation hour count.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("ScalesServicesSchedules")]
	public class ScaleServiceScheduleDto
	{
		[Key]
		public Guid IdScalesServicesSchedules { get; set; } = Guid.NewGuid();
		/// <summary>
		/// Both references start as new random Guids rather than Guid.Empty, so a caller must set
		/// them to real ids.
		/// </summary>
		public Guid Id_ScalesServices { get; set; } = Guid.NewGuid();
		public Guid IdSchedules { get; set; } = Guid.NewGuid();
		/// <summary>
		/// Defaults to 1, while the flags Seg through AFer default to false and
		/// NumberOfHoursCompensation defaults to 0.
		/// </summary>
		public int NumberOfEmployees { get; set; } = 1;
		public bool Seg { get; set; }
		public bool Ter { get; set; }
		public bool Qua { get; set; }
		public bool Qui { get; set; }
		public bool Sex { get; set; }
		public bool Sab { get; set; }
		public bool Dom { get; set; }
		public bool Fer { get; set; }
		public bool VFer { get; set; }
		public bool AFer { get; set; }
		public int NumberOfHoursCompensation { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
