/*
 * Links a sector to a machine in the SectorsMachines table; IdSectors and IdMachines start as
 * Guid.Empty until a caller sets them.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SectorsMachines")]
	public class SectorMachineDto
	{
		[Key]
		public Guid IdSectorsMachines { get; set; } = Guid.NewGuid();
		public Guid IdSectors { get; set; } = Guid.Empty;
		public Guid IdMachines  { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
