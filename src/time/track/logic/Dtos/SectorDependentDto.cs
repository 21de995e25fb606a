/*
 * Pairs a main sector with a secondary sector in the SectorsDependent table; both sector
 * references start as Guid.Empty, and the key starts as a random Guid.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SectorsDependent")]
	public class SectorDependentDto
	{
		[Key]
		public Guid IdSectorsDependent { get; set; } = Guid.NewGuid();
		public Guid IdSectorsMain { get; set; } = Guid.Empty;
		public Guid IdSectorsSecondary { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
