public partial class EmployeesMonthWorkResume
{
    /// <summary>
    /// Month summary totals are plain fields, so they restart at zero on each request; Logic
    /// rereads TimeTrackLogic.Logic on every access.
    /// </summary>
    protected time.track.logic.Logic Logic => TimeTrackLogic.Logic;
    protected double totalVacations;
    protected int totalMinHours;
    protected int totalMinMinutes;
    protected int totalWorkHours;
    protected int totalWorkMinutes;
    protected int totalUnjustifiedHours;
    protected int totalUnjustifiedMinutes;
    protected int totalJustifiedHours;
    protected int totalJustifiedMinutes;
}
