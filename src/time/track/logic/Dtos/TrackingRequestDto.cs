/*
 * Records one request of a TypeOfTracking kind about the record named by IdGeneral. It holds who
 * the request is for, who made it, and its approve or reject and delete outcomes, each with who
 * and when.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TrackingRequests")]
    public class TrackingRequestDto
    {
        [Key]
        public Guid IdTrackingRequests { get; set; } = Guid.NewGuid();
        public string TypeOfTracking { get; set; } = "";
        public Guid IdGeneral { get; set; } = Guid.Empty;
        public Guid IdEmployeesRequest { get; set; } = Guid.Empty;
        public Guid IdEmployeesWhoMadeTheRequest { get; set; } = Guid.Empty;
        public DateTime DateRequest { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// The outcome fields and the ids of those who approved, rejected or deleted are strings
        /// starting empty, not bools or Guids, while their dates start at
        /// SharedUtils.GetMinimunDate().
        /// </summary>
        public string ApprovedRejected { get; set; } = "";
        public string IdEmployeesApprovedRejected { get; set; } = "";
        public DateTime DateApprovedRejected { get; set; } = SharedUtils.GetMinimunDate();
        public string Deleted { get; set; } = "";
        public string IdEmployeesDeleted { get; set; } = "";
        public DateTime DateDeleted { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
