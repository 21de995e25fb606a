/*
 * Join row tagged UsersDepartment pairing a user with a department by Guid; an unset side stays
 * Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersDepartment")]
    public class UserDepartmentDto
    {
        [Key]
        public Guid IdUsersDepartment { get; set; } = Guid.NewGuid();
        public Guid IdDepartment { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
