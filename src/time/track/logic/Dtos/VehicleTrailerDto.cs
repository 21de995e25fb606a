/*
 * Links one vehicle to one trailer by Guid. Both link fields start as Guid.Empty, so a new
 * instance refers to neither until assigned, while its own key is fresh.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
	[TableName("VehicleTrailer")]
	public class VehicleTrailerDto
	{
		[System.ComponentModel.DataAnnotations.Key]
		public Guid IdVehicleTrailer { get; set; } = Guid.NewGuid();
		public Guid IdVehicle { get; set; } = Guid.Empty;
		public Guid IdTrailer { get; set; } = Guid.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
