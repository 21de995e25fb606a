/*
 * Holds one row tagged FactoryPlatesCorrected that stores a single plate string, with a generated
 * key and creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("FactoryPlatesCorrected")]
	public class FactoryPlateCorrectedDto {
		[Key]
  public Guid IdFactoryPlatesCorrected { get; set; } = Guid.NewGuid();
  public string Plate { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
