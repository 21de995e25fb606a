using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("BreaksType")]
    public class BreakTypeDto
    {
        [Key]
        public Guid IdBreaksType { get; set; } = Guid.NewGuid();
        public DateTime DefaultDuration { get; set; }
        public string Description { get; set; } = string.Empty;
        public Guid IdBreakType { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
