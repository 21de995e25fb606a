/*
 * Holds just the key and timestamps of a Face row, with a random Guid key and local CreatedAt set
 * at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Face")]
    public class FaceDto
    {
        [Key]
        public Guid IdFace { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
