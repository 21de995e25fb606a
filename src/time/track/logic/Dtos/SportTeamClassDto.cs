/*
 * Stores a team class with a code, a name and an Enable flag in the SportTeamClasses table;
 * SportTeamClassSportClassDto refers to it through IdSportTeamClasses.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SportTeamClasses")]
	public class SportTeamClassDto
	{
		[Key]
		public Guid IdSportTeamClasses { get; set; } = Guid.NewGuid();
		public String Code { get; set; } = string.Empty;
		public String Name { get; set; } = string.Empty;
		public bool Enable { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
