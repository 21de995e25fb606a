/*
 * Join row tagged UsersRoles pairing a user with a role by Guid; an unset side stays Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersRoles")]
    public class UserRoleDto
    {
        [Key]
        public Guid IdUsersRoles { get; set; } = Guid.NewGuid();
        public Guid IdRoles { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
