/*
 * Holds one row tagged ExpenseTypes with a generated key, a name and creation, update and deletion
 * timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("ExpenseTypes")]
	public class ExpenseTypeDto {
		[Key]
  public Guid Id { get; set; } = Guid.NewGuid();
  public string Name { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
