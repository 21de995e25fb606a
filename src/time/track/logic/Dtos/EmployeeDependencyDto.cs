/*
 * Holds one row tagged EmployeesDependencies that links a child employee id to a parent employee
 * id, with an integer IndexNumber and creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("EmployeesDependencies")]
	public class EmployeeDependencyDto {
		[Key]
  public Guid IdEmployeesDependencies { get; set; } = Guid.NewGuid();
  public Guid IdEmployeesChild { get; set; } = Guid.Empty;
  public Guid IdEmployeesParent { get; set; } = Guid.Empty;
  public int IndexNumber { get; set; }
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
