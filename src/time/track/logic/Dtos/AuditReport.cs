/*
 * Describes one audited action on a table record: who acted, from where and when, plus a list of
 * per-field changes. ChangesSummary turns that list into one line whose form depends on Action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace time.track.logic.Dtos
{
    public class AuditReport
    {
        public string Action { get; set; }
        public string User { get; set; }
        public string App { get; set; }
        public string IpAddress { get; set; }
        public string Browser { get; set; }
        public string Device { get; set; }
        public DateTime Date { get; set; }
        public string Table { get; set; }
        public Guid RecordId { get; set; }

        public List<AuditReportItem> Changes { get; set; } = new List<AuditReportItem>();

        public string ChangesSummary
        {
            get
            {
                if (Changes == null || Changes.Count == 0)
                    return string.Empty;

                // Only the exact strings Insert, Update and Delete produce text, with entries
                // joined by "; ". For example an Update where Qty went from 3 to 5 gives "Qty: 3
                // -> 5". Any other Action, or a null or empty Changes list, gives an empty string.
                switch (Action)
                {
                    case "Insert":
                        return string.Join("; ", Changes.Select(c => $"{c.FieldName}: {c.NewValue}"));
                    case "Update":
                        return string.Join("; ", Changes.Select(c => $"{c.FieldName}: {c.OldValue} -> {c.NewValue}"));
                    case "Delete":
                        return string.Join("; ", Changes.Select(c => $"{c.FieldName}: {c.OldValue}"));
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
