/*
 * Holds the services table in session state under dtService, so it lasts across postbacks.
 */
using System.Data;

public partial class Service
{
    protected DataTable dtService
    {
        get { return (DataTable)Session["dtService"]; }
        set { Session["dtService"] = value; }
    }
}
