/*
 * Holds one row tagged EmployeesDoors that links one door id to one employee id, with creation,
 * update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("EmployeesDoors")]
	public class EmployeeDoorDto {
		[Key]
  public Guid IdEmployeesDoors { get; set; } = Guid.NewGuid();
  public Guid IdDoor { get; set; } = Guid.Empty;
  public Guid IdEmployees { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
