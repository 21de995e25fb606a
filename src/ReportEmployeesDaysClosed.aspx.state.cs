/*
 * Keeps the superior table in session; it is null until first set.
 */
using System.Data;

public partial class ReportEmployeesDaysClosed
{
    protected DataTable dtSuperior
    {
        get { return (DataTable)Session["dtSuperior"]; }
        set { Session["dtSuperior"] = value; }
    }
}
