/*
 * Holds two tables in plain fields, so they last one request.
 */
using System.Data;

public partial class ReportEmployeesScheduleMonth
{
    protected DataTable schedulesDetails;
    protected DataTable dtReasonsDetails;
}
