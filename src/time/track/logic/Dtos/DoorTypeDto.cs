/*
 * Holds one row tagged DoorType with a type name, a description and an integer Number, plus
 * creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DoorType")]
	public class DoorTypeDto {
		[Key]
  public Guid IdDoorType { get; set; } = Guid.NewGuid();
  public string TypeName { get; set; } = String.Empty;
  public string TypeDescription { get; set; } = String.Empty;
  public int Number { get; set; }
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
