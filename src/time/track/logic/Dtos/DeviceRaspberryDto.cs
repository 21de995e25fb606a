/*
 * Holds one row tagged DevicesRaspberry, pairing a device id with a name, path and serial number,
 * and with a second device id plus the relay number to open on it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DevicesRaspberry")]
	public class DeviceRaspberryDto {
		[Key]
  public Guid IdDevicesRaspberry { get; set; } = Guid.NewGuid();
  public Guid IdDevices { get; set; } = Guid.Empty;
  public string Name { get; set; } = String.Empty;
  public string DevicePath { get; set; } = String.Empty;
  public string DeviceSerialNumber { get; set; } = String.Empty;
  public int EntryOrExit { get; set; }
  public Guid IdDevicesToOpen { get; set; } = Guid.Empty;
  /// <summary>
  /// Starts at 1 rather than 0, so a new instance points at relay 1 until it is set.
  /// </summary>
  public int RelayToOpen { get; set; } = 1;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
