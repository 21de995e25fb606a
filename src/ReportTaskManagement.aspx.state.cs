/*
 * Keeps the task table in session under the key ReportTaskManagementByDepartment also uses; the
 * three other tables last one request.
 */
using System.Data;

public partial class ReportTaskManagement
{
    protected DataTable dtTasks
    {
        get { return (DataTable)Session["dtTasks"]; }
        set { Session["dtTasks"] = value; }
    }

    protected DataTable dtFilterTasks;
    protected DataTable dtReportTaskManagement;
    protected DataTable selectedTaks;
}
