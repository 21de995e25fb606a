/*
 * Describes a sector in the Sectors table with an integer number, a name, Active and LastSector
 * flags that start false, and a CodeEticadata string.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("Sectors")]
	public class SectorDto
	{
		[Key]
		public Guid IdSectors { get; set; } = Guid.NewGuid();
		public int Number { get; set; } = 0;
		public String Name { get; set; } = "";
		public bool Active { get; set; } = false;
		public bool LastSector { get; set; } = false;
		public String CodeEticadata { get; set; } = "";
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
