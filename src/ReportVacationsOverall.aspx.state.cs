/*
 * Exposes TimeTrackLogic.Logic, read on each access, and keeps the selected months and totals
 * tables in session so both persist across requests.
 */
using System.Data;

public partial class ReportVacationsOverall
{
    protected time.track.logic.Logic Logic => TimeTrackLogic.Logic;
    protected DataTable selectedMonths
    {
        get { return (DataTable)Session["selectedMonths"]; }
        set { Session["selectedMonths"] = value; }
    }

    protected DataTable resultTotals
    {
        get { return (DataTable)Session["resultTotals"]; }
        set { Session["resultTotals"] = value; }
    }
}
