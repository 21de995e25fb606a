/*
 * Keeps the superior table in session so it survives postbacks.
 */
using System.Data;

public partial class ReportEmployeesSubordinate
{
    protected DataTable dtSuperior
    {
        get { return (DataTable)Session["dtSuperior"]; }
        set { Session["dtSuperior"] = value; }
    }
}
