/*
 * Keeps dtWeeks in session under a key the canteen reports use too.
 */
using System.Collections;
using System.Data;

public partial class ReportEmployeesWeekSchedules
{
    protected DataTable dtWeeks
    {
        get { return (DataTable)Session["dtWeeks"]; }
        set { Session["dtWeeks"] = value; }
    }

    protected Hashtable daysDescription;
}
