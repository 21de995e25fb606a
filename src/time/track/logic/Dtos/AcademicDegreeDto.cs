/*
 * Holds one AcademicDegree row, a name and description under a Guid key. Unlike the other keys
 * here that key is nullable, but a fresh Guid still fills it on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AcademicDegree")]
    public class AcademicDegreeDto
    {
        [Key]
        public Guid? IdAcademicDegree { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
