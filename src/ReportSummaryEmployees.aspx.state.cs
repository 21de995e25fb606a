/*
 * A part of ReportEmployeesSchedules that holds one table for a single request.
 */
using System.Data;

public partial class ReportEmployeesSchedules
{
    protected DataTable emplToShow2;
}
