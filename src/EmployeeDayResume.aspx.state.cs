public partial class EmployeeDayResume
{
    /// <summary>
    /// These are instance fields, so each request's new page instance starts with them false.
    /// </summary>
    protected bool showExtraHours;
    protected bool nightWork;
    protected bool weekreport;
}
