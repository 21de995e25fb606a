/*
 * Links a visitor to an alert by Guid and records LastProcess. LastProcess is non-nullable and
 * starts at SharedUtils.GetMinimunDate(), so code checking for an unassigned LastProcess compares
 * with that value, not null.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VisitorsAlerts")]
    public class VisitorAlertDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVisitorsAlerts { get; set; } = Guid.NewGuid();
        public Guid IdVisitors { get; set; } = Guid.Empty;
        public Guid IdAlerts { get; set; } = Guid.Empty;
        public DateTime LastProcess { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
