/*
 * Holds one vehicle row with text fields for name, brand, model, colour and plate, and a Guid key
 * generated per new instance. CreatedAt starts at local construction time, while UpdatedAt and
 * DeletedAt start null.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("Vehicle")]
    public class VehicleDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVehicle { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Brand { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public string Color { get; set; } = string.Empty;
        public string Plate { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
