/*
 * Keeps the hours-per-sector result in session; the sectors table lasts only one request.
 */
using System.Data;

public partial class ReportTaskManagementHoursPerSectors
{
    protected DataTable resultHoursPerSectors
    {
        get { return (DataTable)Session["resultHoursPerSectors"]; }
        set { Session["resultHoursPerSectors"] = value; }
    }

    protected DataTable _dtSectors;
}
