/*
 * Holds one row tagged Gates that carries a gate's weekly open and close times, the days and
 * holidays on which it opens, the devices and relays used to open and close it, the last open and
 * close times, and entry and exit minute and count values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("Gates")]
	public class GateDto {
		[Key]
  public Guid IdGates { get; set; } = Guid.NewGuid();
  public string Name { get; set; } = String.Empty;
  /// <summary>
  /// There are fourteen time properties, one open and one close for each day from Monday to Sunday,
  /// and all of them default to SharedUtils.GetMinimunDate().
  /// </summary>
  public DateTime OpenGateTimeMonday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeMonday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime OpenGateTimeTuesday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeTuesday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime OpenGateTimeWednesday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeWednesday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime OpenGateTimeThursday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeThursday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime OpenGateTimeFriday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeFriday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime OpenGateTimeSaturday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeSaturday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime OpenGateTimeSunday { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime CloseGateTimeSunday { get; set; } = SharedUtils.GetMinimunDate();
  public Guid IdDeviceOpen { get; set; } = Guid.Empty;
  /// <summary>
  /// Relays here are named by string, unlike the int RelayToOpen in DeviceRaspberryDto.
  /// </summary>
  public string RelayOpen { get; set; } = String.Empty;
  public Guid IdDeviceClose { get; set; } = Guid.Empty;
  public string RelayClose { get; set; } = String.Empty;
  /// <summary>
  /// There are seven per-day flags plus OpenHolidays, all starting false and set apart from the
  /// per-day times, so a day's times can be filled in while its flag stays false.
  /// </summary>
  public bool OpenMonday { get; set; }
  public bool OpenTuesday { get; set; }
  public bool OpenWednesday { get; set; }
  public bool OpenThursday { get; set; }
  public bool OpenFriday { get; set; }
  public bool OpenSaturday { get; set; }
  public bool OpenSunday { get; set; }
  public bool OpenHolidays { get; set; }
  public int OpenTime { get; set; }
  /// <summary>
  /// LastOpen and LastClose also start at SharedUtils.GetMinimunDate(), the same as the weekly
  /// times.
  /// </summary>
  public DateTime LastOpen { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime LastClose { get; set; } = SharedUtils.GetMinimunDate();
  public int EntryMinutes { get; set; }
  public int ExitMinutes { get; set; }
  public int NumberEntries { get; set; }
  public int NumberExits { get; set; }
  public Guid IdTimeZones { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
