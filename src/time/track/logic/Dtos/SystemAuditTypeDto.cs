/*
 * Describes one audit type with a fresh Guid key, a Token, a description, Resources text and
 * DisplayOrder, plus timestamps and a user Guid for each of create, update and delete.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{

    [TableName("SystemAuditType")]
    public class SystemAuditTypeDto
    {
        [Key]
        public Guid IdSystemAuditType { get; set; } = Guid.NewGuid();
        public string Token { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Resources { get; set; } = string.Empty;
        /// <summary>
        /// DisplayOrder has no initialiser, so a new instance starts at 0.
        /// </summary>
        public int DisplayOrder { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public Guid CreatedBy { get; set; } = Guid.Empty;
        public DateTime? UpdatedAt { get; set; }
        public Guid UpdatedBy { get; set; } = Guid.Empty;
        public DateTime? DeletedAt { get; set; }
        public Guid DeletedBy { get; set; } = Guid.Empty;
    }
}
