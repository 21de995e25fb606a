/*
 * Join row tagged UsersSectors pairing a user with a sector by Guid; either link defaults to
 * Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersSectors")]
    public class UserSectorDto
    {
        [Key]
        public Guid IdUsersSectors { get; set; } = Guid.NewGuid();
        public Guid IdSectors { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
