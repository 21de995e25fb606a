/*
 * Keeps the hours-per-task-per-sector result in session, null until a request sets it.
 */
using System.Data;

public partial class ReportTaskManagementHoursPerTaskPerSectors
{
    protected DataTable resultHoursPerTaskPerSectors
    {
        get { return (DataTable)Session["resultHoursPerTaskPerSectors"]; }
        set { Session["resultHoursPerTaskPerSectors"] = value; }
    }
}
