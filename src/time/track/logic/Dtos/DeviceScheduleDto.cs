/*
 * Holds one row tagged DevicesSchedules that gives one device id a start time and a stop time.
 */
using System;
using time.track.Attributes;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos {

	[TableName("DevicesSchedules")]
	public class DeviceScheduleDto {
		[Key]
  public Guid IdDevicesSchedules { get; set; } = Guid.NewGuid();
  public Guid IdDevices { get; set; } = Guid.Empty;
  /// <summary>
  /// Both hours default to SharedUtils.GetMinimunDate() rather than to the DateTime default value.
  /// </summary>
  public DateTime StartHour { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime StopHour { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
