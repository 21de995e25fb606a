/*
 * A record for the Approvals table. It links to another record through the Guid IdGeneral, names
 * the kind in TypeOfApproval, and tracks LevelOfApproval against NumberOfApprovals along with the
 * Approved flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Approvals")]
    public class ApprovalDto
    {
        [Key]
        public Guid IdApprovals { get; set; } = Guid.NewGuid();
        public bool Approved { get; set; }
        /// <summary>
        /// IdEmployeesWhoApproved is a plain string, not a Guid, so it can hold more than one id in
        /// text form.
        /// </summary>
        public string IdEmployeesWhoApproved { get; set; } = string.Empty;
        public Guid IdGeneral { get; set; }
        public int LevelOfApproval { get; set; }
        public int NumberOfApprovals { get; set; }
        public string TypeOfApproval { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
