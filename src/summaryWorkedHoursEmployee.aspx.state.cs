/*
 * Gives two summary page classes each a field for their result table and one for the selected
 * employees.
 */
using System.Data;

public partial class EmployeeDayResumeExtraHours
{
    protected DataTable resultResumeExtraHours;
    protected DataTable selectedEmployeesResumeExtraHours;
}

public partial class EmployeeDayResumeLate
{
    protected DataTable resultResumeDelays;
    protected DataTable selectedEmployeesResumeDelays;
}
