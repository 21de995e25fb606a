/*
 * Holds one row tagged DoorSounds that links one door id to one sound id, with creation, update
 * and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DoorSounds")]
	public class DoorSoundDto {
		[Key]
  public Guid IdDoorSounds { get; set; } = Guid.NewGuid();
  public Guid IdDoor { get; set; } = Guid.Empty;
  public Guid IdSounds { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
