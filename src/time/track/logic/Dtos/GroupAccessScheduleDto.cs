/*
 * Holds one row tagged GroupsAccessSchedules that links a group to an access schedule and a time
 * zone on a given date, with an Enable flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("GroupsAccessSchedules")]
	public class GroupAccessScheduleDto {
		[Key]
  public Guid IdGroupsAccessSchedules { get; set; } = Guid.NewGuid();
  public Guid IdGroups { get; set; } = Guid.Empty;
  public Guid IdAccessSchedules { get; set; } = Guid.Empty;
  public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
  /// <summary>
  /// Day, Month and Year are stored apart from Date, and this class does not derive either one from
  /// the other.
  /// </summary>
  public int Day { get; set; }
  public int Month { get; set; }
  public int Year { get; set; }
  /// <summary>
  /// Starts true, so a new link is enabled unless it is turned off.
  /// </summary>
  public bool Enable { get; set; } = true;
  public Guid IdTimeZones { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
