/*
 * Keeps the employee table and the export table in session so they outlive one request. Each
 * getter returns null until it is set.
 */
using System.Data;

public partial class ReportEmployeesCustomExport
{
    protected DataTable dtEmployeesCustomExport
    {
        get { return (DataTable)Session["dtEmployeesCustomExport"]; }
        set { Session["dtEmployeesCustomExport"] = value; }
    }

    protected DataTable dtToExport
    {
        get { return (DataTable)Session["dtToExport"]; }
        set { Session["dtToExport"] = value; }
    }
}
