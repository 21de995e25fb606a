/*
 * Holds one hours table for a single request, not in session.
 */
using System.Data;

public partial class ReportTaskManagementDaySheet
{
    protected DataTable resultHoursPerTaskPerSectors;
}
