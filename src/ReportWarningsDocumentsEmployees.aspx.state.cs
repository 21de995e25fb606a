/*
 * Keeps the warnings documents table in session; the plain warnings table lasts one request.
 */
using System.Data;

public partial class ReportWarningsDocumentsEmployees
{
    protected DataTable dtWarningsDocumentsEmployees
    {
        get { return (DataTable)Session["dtWarningsDocumentsEmployees"]; }
        set { Session["dtWarningsDocumentsEmployees"] = value; }
    }

    protected DataTable dtWarnings;
}
