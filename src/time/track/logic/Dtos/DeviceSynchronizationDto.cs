/*
 * Holds one row tagged DevicesSynchronization that pairs a device id with a second device id to
 * sync, plus creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DevicesSynchronization")]
	public class DeviceSynchronizationDto {
		[Key]
  public Guid IdDevicesSynchronization { get; set; } = Guid.NewGuid();
  public Guid IdDevices { get; set; } = Guid.Empty;
  public Guid IdDevicesToSync { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
