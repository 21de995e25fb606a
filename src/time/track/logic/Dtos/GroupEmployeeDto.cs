/*
 * Holds one row tagged GroupsEmployees that links one group id to one employee id, with creation,
 * update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("GroupsEmployees")]
	public class GroupEmployeeDto {
		[Key]
  public Guid IdGroupsEmployees { get; set; } = Guid.NewGuid();
  public Guid IdGroups { get; set; } = Guid.Empty;
  public Guid IdEmployees { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
