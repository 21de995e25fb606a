/*
 * Records one visitor's entry to a sport class on DateClass in the SportClassesEntries table; both
 * references start as Guid.Empty and DateClass starts at SharedUtils.GetMinimunDate().
 */
using time.track.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SportClassesEntries")]
	public class SportClassEntryDto
	{
		[Key]
		public Guid IdSportClassesEntries { get; set; } = Guid.NewGuid();
		public Guid IdSportClasses { get; set; } = Guid.Empty;
		public Guid IdVisitors { get; set; } = Guid.Empty;
		public DateTime DateClass { get; set; } = SharedUtils.GetMinimunDate();
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
