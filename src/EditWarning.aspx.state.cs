/*
 * Keeps the edited employee-warnings table in session state under one fixed key, so it survives
 * between requests.
 */
using System.Data;

public partial class EditWarning
{
    protected DataTable DtDefaultEmployeeWarningsEdit
    {
        get { return (DataTable)Session["DtDefaultEmployeeWarningsEdit"]; }
        set { Session["DtDefaultEmployeeWarningsEdit"] = value; }
    }
}
