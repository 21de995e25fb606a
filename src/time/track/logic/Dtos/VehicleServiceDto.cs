/*
 * Holds one vehicle-service row: a name and a Guid key generated per new instance. Only CreatedAt
 * has a default, taken from DateTime.Now; UpdatedAt and DeletedAt start null.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VehicleService")]
    public class VehicleServiceDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVehicleService { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
