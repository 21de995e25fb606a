/*
 * Holds one row tagged GroupsVisitors that links one visitor id to one group id, with creation,
 * update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("GroupsVisitors")]
	public class GroupVisitorDto {
		[Key]
  public Guid IdGroupsVisitors { get; set; } = Guid.NewGuid();
  public Guid IdVisitors { get; set; } = Guid.Empty;
  public Guid IdGroups { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
