/*
 * Link row in VisitorsDoors that ties one visitor to one door.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsDoors")]
    public class VisitorDoorDto
    {
        /// <summary>
        /// Each new instance gets its own key from Guid.NewGuid, while both foreign keys start as
        /// Guid.Empty until assigned.
        /// </summary>
        [Key] public Guid IdVisitorsDoors { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public Guid IdDoor { get; set; } = Guid.Empty;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
