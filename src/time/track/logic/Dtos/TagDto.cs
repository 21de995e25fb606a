/*
 * Links a tag Number to one employee through IdEmployees, which stays Guid.Empty until assigned,
 * and carries a fresh Guid key and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
namespace time.track.logic.Dtos
{

    [TableName("Tag")]
    public class TagDto
    {
        [Key]
        public Guid IdTag { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public string Number { get; set; } = string.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
