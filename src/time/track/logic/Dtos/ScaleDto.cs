/*
 * Records one scale entry in the Scale table, linking an employee, a scale service, a schedule and
 * a user to a single Date.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("Scale")]
	public class ScaleDto
	{
		[Key]
		public Guid IdScale { get; set; } = Guid.NewGuid();
		public Guid IdEmployees { get; set; } = Guid.Empty;
		/// <summary>
		/// Uses the underscored name Id_ScalesServices, the same name as the key of
		/// ScaleServiceDto.
		/// </summary>
		public Guid Id_ScalesServices { get; set; } = Guid.Empty;
		public Guid IdSchedules { get; set; } = Guid.Empty;
		public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
		public Guid IdUsers { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; }= DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
