/*
 * Ties a team class, through IdSportTeamClasses, to seven further Guid fields, Sun through Sat, in
 * the SportTeamClassesSportClasses table.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SportTeamClassesSportClasses")]
	public class SportTeamClassSportClassDto
	{
		[Key]
		public Guid IdSportTeamClassesSportClasses { get; set; } = Guid.NewGuid();
		public Guid IdSportTeamClasses { get; set; } = Guid.Empty;
		/// <summary>
		/// Each of the seven day fields starts as Guid.Empty, which leaves that slot unset until a
		/// caller assigns an id.
		/// </summary>
		public Guid Sun { get; set; } = Guid.Empty;
		public Guid Mon { get; set; } = Guid.Empty;
		public Guid Tue { get; set; } = Guid.Empty;
		public Guid Wed { get; set; } = Guid.Empty;
		public Guid Thu { get; set; } = Guid.Empty;
		public Guid Fri { get; set; } = Guid.Empty;
		public Guid Sat { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
