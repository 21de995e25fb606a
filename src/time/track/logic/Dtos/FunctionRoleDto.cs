/*
 * Maps a FunctionsRoles row linking a function Guid to a role Guid; both start as Guid.Empty,
 * while the row key is random.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("FunctionsRoles")]
    public class FunctionRoleDto
    {
        [Key]
        public Guid IdFunctionsRoles { get; set; } = Guid.NewGuid();
        public Guid IdFunctions { get; set; }
        public Guid IdRoles { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
