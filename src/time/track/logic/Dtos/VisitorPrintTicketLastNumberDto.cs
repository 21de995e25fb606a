/*
 * Single-field shape bound to the VisitorsPrintTicketsLastNumber name that carries only a ticket
 * number as text, with no key.
 */
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsPrintTicketsLastNumber")]
    public class VisitorPrintTicketLastNumberDto
    {
        public string TicketNumber { get; set; } = string.Empty;
    }
}
