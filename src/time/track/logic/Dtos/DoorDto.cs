/*
 * Holds one row tagged Doors that links a door to its type, reader, relay, deny relay, device and
 * movement-type ids, along with an integer release time and an active flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("Doors")]
	public class DoorDto {
		[Key]
  public Guid IdDoor { get; set; } = Guid.NewGuid();
  public Guid IdDoorType { get; set; } = Guid.Empty;
  public Guid IdReader { get; set; } = Guid.Empty;
  public Guid IdRelay { get; set; } = Guid.Empty;
  public Guid IdDevices { get; set; } = Guid.Empty;
  public Guid IdDoorMovimentType { get; set; } = Guid.Empty;
  /// <summary>
  /// Defaults to a single space, not to an empty string as the other string properties here do.
  /// </summary>
  public string DoorName { get; set; } = " ";
  public int ReleaseTime { get; set; }
  public bool Active { get; set; }
  public Guid IdRelayDeny { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
