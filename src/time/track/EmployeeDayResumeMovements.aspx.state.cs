/*
 * Gives the daily movements summary page a field for its table.
 */
using System.Data;

namespace time.track
{
    public partial class EmployeeDayResumeMovements
    {
        protected DataTable dtEmployeeDayResumeMovements;
    }
}
