/*
 * One changed field of an audit entry, with its old and new values as text.
 */
namespace time.track.logic.Dtos
{
    public class AuditReportItem
    {
        public string FieldName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
