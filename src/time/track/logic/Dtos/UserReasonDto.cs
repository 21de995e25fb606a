/*
 * Join row tagged UsersReasons linking a user to a reason by Guid; either link stays Guid.Empty
 * until it is set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersReasons")]
    public class UserReasonDto
    {
        [Key]
        public Guid IdUsersReasons { get; set; } = Guid.NewGuid();
        public Guid IdReasons { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
