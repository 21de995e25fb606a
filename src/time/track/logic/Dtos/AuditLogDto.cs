/*
 * A record for the AuditLog table. Each entry stores which table and record were touched, the
 * action, the employee's Guid, the time of the action, and the old and new values as strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AuditLog")]
    public class AuditLogDto
    {
        [Key]
        public Guid IdAuditLog { get; set; } = Guid.NewGuid();
        public string Action { get; set; } = string.Empty;
        /// <summary>
        /// ActionDate is not nullable and has no default, so a new entry holds DateTime.MinValue
        /// until it is set. CreatedAt instead defaults to the local time.
        /// </summary>
        public DateTime ActionDate { get; set; }
        public Guid IdEmployees { get; set; }
        public string NewValues { get; set; } = string.Empty;
        public string OldValues { get; set; } = string.Empty;
        /// <summary>
        /// RecordId is a string, so keys of any type can be logged as text.
        /// </summary>
        public string RecordId { get; set; } = string.Empty;
        public string TableName { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
