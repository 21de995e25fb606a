/*
 * Holds one row tagged FactoryPlatesPairs that links a front plate string to a back plate string,
 * with a generated key and creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("FactoryPlatesPairs")]
	public class FactoryPlatePairDto {
		[Key]
  public Guid IdFactoryPlatesPairs { get; set; } = Guid.NewGuid();
  public string FrontPlate { get; set; } = String.Empty;
  public string BackPlate { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
