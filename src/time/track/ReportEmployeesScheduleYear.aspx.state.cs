/*
 * Holds the yearly schedule report's tables and week counters as plain fields; each request starts
 * them at null or zero.
 */
using System.Data;

namespace time.track
{
    public partial class ReportEmployeesScheduleYear
    {
        protected DataTable dtMovsList;
        protected DataTable result3;
        protected DataTable schedulesDetails;
        protected DataTable dtReasonsDetails;
        protected int firstDayWeek;
        protected int lastDayWeek;
        protected int lastWeekCount;
    }
}
