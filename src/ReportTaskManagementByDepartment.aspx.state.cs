/*
 * Shares the dtTasks session slot with ReportTaskManagement; the result table, the cost-center
 * table and the total last one request.
 */
using System.Data;

public partial class ReportTaskManagementByDepartment
{
    protected DataTable dtTasks
    {
        get { return (DataTable)Session["dtTasks"]; }
        set { Session["dtTasks"] = value; }
    }

    protected DataTable resultReportTaskManagementByDepartment;
    protected DataTable selectCostCenter;
    protected int totalFinal;
}
