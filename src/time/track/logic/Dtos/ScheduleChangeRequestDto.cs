/*
 * Holds a request in the SchedulesChangesRequests table from one employee, involving two target
 * employees and their schedules on a given Date, with separate Status and StatusSuperior codes.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
	[TableName("SchedulesChangesRequests")]
	public class ScheduleChangeRequestDto
	{
		/// <summary>
		/// The key is named plain Id here, unlike the key names in the other classes, which carry
		/// the table name.
		/// </summary>
		[Key]
		public Guid Id { get; set; } = Guid.NewGuid();
		public Guid IdEmployeesRequest { get; set; } = Guid.Empty;
		public Guid IdEmployeesTarget1 { get; set; } = Guid.Empty;
		public Guid IdEmployeesTarget2 { get; set; } = Guid.Empty;
		public Guid IdSchedulesEmployee1 { get; set; } = Guid.Empty;
		public Guid IdSchedulesEmployee2 { get; set; } = Guid.Empty;
		public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
		public int Status { get; set; }
		public int StatusSuperior { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
		/// <summary>
		/// Marked NotMapped, which excludes IsNew from column mapping, so it is only a flag on the
		/// object.
		/// </summary>
		[NotMapped]
		public bool IsNew { get; set; }
	}
}
