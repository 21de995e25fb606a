/*
 * Holds the employee table to show for one page request only.
 */
using System.Data;

public partial class ReportEmployees
{
    protected DataTable emplToShow;
}
