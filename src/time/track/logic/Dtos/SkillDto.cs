/*
 * Stores a named skill in the Skill table; each new instance gets its own random IdSkill and
 * starts with UpdatedAt and DeletedAt null.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("Skill")]
	public class SkillDto
	{
		[Key]
		public Guid IdSkill { get; set; } = Guid.NewGuid();
		public String Name { get; set; } = string.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
