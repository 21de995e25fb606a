/*
 * Holds the hours-per-task-per-sector table as a plain field for one request.
 */
using System.Data;

namespace time.track
{
    public partial class ReportTaskManagementTaskSheet
    {
        protected DataTable resultHoursPerTaskPerSectors;
    }
}
