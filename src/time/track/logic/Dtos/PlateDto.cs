/*
 * Links a plate string to an employee by IdEmployees in a row tagged Plates; an unset IdEmployees
 * is Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Plates")]
    public class PlateDto
    {
        [Key]
        public Guid IdPlates { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public string Plate { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
