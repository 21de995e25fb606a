/*
 * Keeps the weeks table, week list and plate ids in session under the same keys as the other
 * canteen reports. A getter returns null until one of those pages sets it.
 */
using System;
using System.Collections;
using System.Data;

public partial class ReportCanteenMenuReservationPlatesCheckIn
{
    private DataTable dtReportCanteenMenuReservationPlatesCheckIn;
    protected DataTable dtWeeks
    {
        get { return (DataTable)Session["dtWeeks"]; }
        set { Session["dtWeeks"] = value; }
    }
    protected ArrayList weeks
    {
        get { return (ArrayList)Session["weeks"]; }
        set { Session["weeks"] = value; }
    }
    protected string idsCanteenMenuPlates
    {
        get { return (string)Session["idsCanteenMenuPlates"]; }
        set { Session["idsCanteenMenuPlates"] = value; }
    }
}
