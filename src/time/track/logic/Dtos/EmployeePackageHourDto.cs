/*
 * Holds one row tagged EmployeesPackageHours that stores a name and value pair, both as text, for
 * one employee id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("EmployeesPackageHours")]
	public class EmployeePackageHourDto {
		[Key]
  public Guid idEmployeesPackageHours { get; set; } = Guid.NewGuid();
  /// <summary>
  /// Defaults to Oids.idEmployee rather than Guid.Empty, so a new instance already refers to that
  /// id.
  /// </summary>
  public Guid IdEmployees { get; set; } = Oids.idEmployee;
  public string Name { get; set; } = String.Empty;
  public string Value { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
