public partial class ReportEmployeesAbsencesTypes
{
    /// <summary>
    /// Both flags start false on each request, because nothing here keeps them.
    /// </summary>
    protected bool showExtraHours;
    protected bool nightWork;
}
