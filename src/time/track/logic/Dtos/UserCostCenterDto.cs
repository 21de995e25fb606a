/*
 * Join row tagged UsersCostCenter linking a user to a cost center by Guid; an unset side is left
 * as Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("UsersCostCenter")]
    public class UserCostCenterDto
    {
        [Key]
        public Guid IdUsersCostCenter { get; set; } = Guid.NewGuid();
        public Guid IdCostCenter { get; set; }
        public Guid IdUsers { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
