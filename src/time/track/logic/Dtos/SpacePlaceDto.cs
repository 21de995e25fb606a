/*
 * Names one place inside a space in the SpacesPlaces table, the space-level counterpart of
 * RoomPlaceDto; IdSpaces starts as Guid.Empty.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("SpacesPlaces")]
	public class SpacePlaceDto
	{
		[Key]
		public Guid IdSpacesPlaces { get; set; } = Guid.NewGuid();
		public Guid IdSpaces { get; set; } = Guid.Empty;
		public String Name { get; set; } = string.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
