/*
 * A minimal row tagged EmployeesToReactivate, holding only a generated key and an integer Number,
 * with no timestamps at all.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("EmployeesToReactivate")]
	public class EmployeeToReactivateDto {
		[Key]
  public Guid IdEmployeesToReactivate { get; set; } = Guid.NewGuid();
  public int Number { get; set; }
  

	}
}
