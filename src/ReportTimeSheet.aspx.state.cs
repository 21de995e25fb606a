/*
 * Exposes TimeTrackLogic.Logic and keeps the total employees table in session, null until set.
 */
using System.Data;

public partial class ReportTimeSheet
{
    protected time.track.logic.Logic Logic => TimeTrackLogic.Logic;
    protected DataTable TotalEmployees
    {
        get { return (DataTable)Session["TotalEmployees"]; }
        set { Session["TotalEmployees"] = value; }
    }
}
