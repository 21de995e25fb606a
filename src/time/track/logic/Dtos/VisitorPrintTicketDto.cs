/*
 * Printed-ticket row in VisitorsPrintTickets that links a ticket number to a device and a visitor,
 * with a print date and entry and exit markers.
 */
using System.ComponentModel.DataAnnotations;
using System;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsPrintTickets")]
    public class VisitorPrintTicketDto
    {
        [Key] public Guid IdVisitorsPrintTickets { get; set; } = Guid.NewGuid();

        public string TicketNumber { get; set; } = string.Empty;
        public Guid IdDevices { get; set; } = Guid.Empty;
        public Guid IdVisitors { get; set; } = Guid.Empty;

        public DateTime DatePrint { get; set; } = SharedUtils.GetMinimunDate();

        /// <summary>
        /// AlreadyEnter and AlreadyExit are int markers that start at 0, not bools.
        /// </summary>
        public int AlreadyEnter { get; set; } = 0;

        public int AlreadyExit { get; set; } = 0;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
