/*
 * A minimal row tagged EmployeesToDelete, holding only a generated key and an integer Number, with
 * no timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("EmployeesToDelete")]
	public class EmployeeToDeleteDto {
		[Key]
  public Guid IdEmployeesToDelete { get; set; } = Guid.NewGuid();
  public int Number { get; set; }
  

	}
}
