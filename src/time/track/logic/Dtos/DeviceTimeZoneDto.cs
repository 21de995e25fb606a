/*
 * Holds one row tagged DevicesTimeZones that links one device id to one time zone id, with
 * creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DevicesTimeZones")]
	public class DeviceTimeZoneDto {
		[Key]
  public Guid IdDevicesTimeZones { get; set; } = Guid.NewGuid();
  public Guid IdDevices { get; set; } = Guid.Empty;
  public Guid IdTimeZones { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
