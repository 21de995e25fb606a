using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Roles")]
    public class RoleDto
    {
        [Key]
        public Guid IdRoles { get; set; } = Guid.NewGuid();
        public string Description { get; set; } = string.Empty;
        public bool IsAdmin { get; set; }
        [NotMapped]
        public bool IsNew { get; set; }
        public string Name { get; set; } = string.Empty;
        public int OnlyIsData { get; set; }
        public bool OnlyIsDataBool { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
