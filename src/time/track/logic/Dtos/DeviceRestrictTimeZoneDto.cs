/*
 * Holds one row tagged DeviceRestrictTimeZone that links one device id to one timezone id, with
 * creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DeviceRestrictTimeZone")]
	public class DeviceRestrictTimeZoneDto {
		[Key]
  public Guid IdDeviceRestrictTimezone { get; set; } = Guid.NewGuid();
  public Guid IdDevice { get; set; } = Guid.Empty;
  public Guid IdTimezone { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
