/*
 * Row in VisitorsNotification that links an employee to a visitor, with a notification date and an
 * int notify marker.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsNotification")]
    public class VisitorNotificationDto
    {
        [Key] public Guid IdVisitorsNotification { get; set; } = Guid.NewGuid();

        public Guid IdEmployees { get; set; } = Guid.Empty;

        public Guid IdVisitors { get; set; } = Guid.Empty;

        /// <summary>
        /// Starts at whatever SharedUtils.GetMinimunDate returns, not at DateTime.MinValue, so
        /// unset dates share that value.
        /// </summary>
        public DateTime DateNotify { get; set; } = SharedUtils.GetMinimunDate();

        public int Notify { get; set; } = 0;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
