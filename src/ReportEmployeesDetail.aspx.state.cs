/*
 * Exposes TimeTrackLogic.Logic, read on each access, and keeps the detail employee table in
 * session, null until first set.
 */
using System.Data;

public partial class ReportEmployeesDetail
{
    protected time.track.logic.Logic Logic => TimeTrackLogic.Logic;
    protected DataTable employeesReportEmployeesDetail
    {
        get { return (DataTable)Session["employeesReportEmployeesDetail"]; }
        set { Session["employeesReportEmployeesDetail"] = value; }
    }
}
