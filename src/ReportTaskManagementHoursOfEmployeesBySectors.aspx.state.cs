/*
 * Keeps the employees-by-sectors result in session so it outlives the request; it is null until
 * set.
 */
using System.Data;

public partial class ReportTaskManagementHoursOfEmployeesBySectors
{
    protected DataTable resultEmployeesBySectors
    {
        get { return (DataTable)Session["resultEmployeesBySectors"]; }
        set { Session["resultEmployeesBySectors"] = value; }
    }
}
