/*
 * Stores a named scale rule in the ScalesRules table; ScaleServiceRuleDto refers to it through
 * IdScalesRules.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("ScalesRules")]
	public class ScaleRuleDto
	{
		[Key]
		public Guid IdScalesRules { get; set; } = Guid.NewGuid();
		public String Name { get; set; } = "";
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
} 
