/*
 * Career function record with a code and a name, both empty rather than null by default. It has a
 * Guid key set on construction, plus creation, update and deletion stamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CareerFunction")]
    public class CareerFunctionDto
    {
        [Key]
        public Guid IdCareerFunction { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
