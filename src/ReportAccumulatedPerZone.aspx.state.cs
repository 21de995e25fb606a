/*
 * Holds the zones table in session state; the other two tables last only one request.
 */
using System.Data;

public partial class ReportAccumulatedPerZone
{
    protected DataTable dtZones
    {
        get { return (DataTable)Session["dtZones"]; }
        set { Session["dtZones"] = value; }
    }

    protected DataTable dtResultMovementsZones;
    protected DataTable selectedZones;
}
