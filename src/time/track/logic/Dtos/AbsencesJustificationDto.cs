/*
 * A record for the AbsencesJustification table, named by its TableName attribute. It links a
 * justification file, stored as raw bytes plus a file name, to an absence and an employee by their
 * Guid ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AbsencesJustification")]
    public class AbsencesJustificationDto
    {
        [Key]
        public Guid IdAbsencesJustification { get; set; } = Guid.NewGuid();
        public Guid IdAbsences { get; set; }
        public Guid IdEmployees { get; set; }
        public byte[] JustificationBytes { get; set; }
        public string JustificationName { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to the local time when the object is built. UpdatedAt and DeletedAt stay null
        /// until they are assigned.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
