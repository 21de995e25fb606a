/*
 * Records one audit entry: the user (IdUsers), the audit type, the App, the date, and the same
 * description in four language fields. Each of the created, updated and deleted timestamps is
 * paired with a user Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("SystemAudit")]
    public class SystemAuditDto
    {
        [Key]
        public Guid IdSystemAudit { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Guid.Empty marks an id that has not been set; unlike the key, these ids are never
        /// generated.
        /// </summary>
        public Guid IdUsers { get; set; } = Guid.Empty;
        public Guid IdSystemAuditType { get; set; } = Guid.Empty;
        public string App { get; set; } = "";
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public string DescriptionPT { get; set; } = "";
        public string DescriptionEN { get; set; } = "";
        public string DescriptionFR { get; set; } = "";
        public string DescriptionES { get; set; } = "";
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public Guid CreatedBy { get; set; } = Guid.Empty;
        public DateTime? UpdatedAt { get; set; }
        public Guid UpdatedBy { get; set; } = Guid.Empty;
        public DateTime? DeletedAt { get; set; }
        public Guid DeletedBy { get; set; } = Guid.Empty;
    }
}
