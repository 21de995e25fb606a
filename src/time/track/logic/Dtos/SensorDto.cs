/*
 * Holds a sensor's name and integer number in the Sensors table, with a random Guid key and
 * CreatedAt set to local time on construction.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("Sensors")]
	public class SensorDto
	{
		[Key]
		public Guid IdSensor { get; set; } = Guid.NewGuid();
		public String SensorName { get; set; } = string.Empty;
		public int SensorNumber { get; set; }
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
