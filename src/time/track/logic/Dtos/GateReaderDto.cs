/*
 * Holds one row tagged GatesReaders that links a gate id to a device id and to a
 * movements-direction id, with creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("GatesReaders")]
	public class GateReaderDto {
		[Key]
  public Guid IdGatesReaders { get; set; } = Guid.NewGuid();
  public Guid IdGates { get; set; } = Guid.Empty;
  public Guid IdDevices { get; set; } = Guid.Empty;
  public Guid IdMovimentsDirection { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
