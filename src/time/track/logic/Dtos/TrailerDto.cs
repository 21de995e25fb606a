/*
 * Holds one trailer's Name, Brand, Model, Color and Plate as strings that start empty, with a
 * fresh Guid key and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("Trailer")]
    public class TrailerDto
    {
        [Key]
        public Guid IdTrailer { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Brand { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        /// <summary>
        /// Color is plain text here, with no conversion to a colour type.
        /// </summary>
        public string Color { get; set; } = string.Empty;
        public string Plate { get; set; } = string.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
