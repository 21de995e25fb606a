/*
 * Holds one named option tagged MaterialRequestOptions with an Enable flag; each new instance gets
 * a fresh Guid key and the local time it was constructed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequestOptions")]
    public class MaterialRequestOptionDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public bool Enable { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
