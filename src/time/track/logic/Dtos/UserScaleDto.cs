/*
 * Join row tagged UsersScales linking a user to an entry by Id_ScalesServices; its key is named
 * Id, unlike the other join rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersScales")]
    public class UserScaleDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdUsers { get; set; }
        public Guid Id_ScalesServices { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
