/*
 * Attaches a scale rule to a scale service in the ScalesServicesRules table, with restriction text
 * and text and background color strings that all start empty.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("ScalesServicesRules")]
	public class ScaleServiceRuleDto
	{
		[Key]
		public Guid IdScalesServicesRules { get; set; } = Guid.NewGuid();
		public Guid IdScalesRules { get; set; } = Guid.Empty;
		/// <summary>
		/// Named IdScalesServices here, without the underscore that Id_ScalesServices uses in the
		/// other scale classes.
		/// </summary>
		public Guid IdScalesServices { get; set; } = Guid.Empty;
		public String Restrictions { get; set; } = "";
		public String TextColor { get; set; } = "";
		public String BackColor { get; set; } = "";
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
} 
