/*
 * Join row tagged ProfileDepartments pairing a profile with a department by Guid; either side left
 * unset stays Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ProfileDepartments")]
    public class ProfileDepartmentDto
    {
        [Key]
        public Guid IdProfileDepartments { get; set; } = Guid.NewGuid();
        public Guid IdDepartment { get; set; }
        public Guid IdProfile { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
