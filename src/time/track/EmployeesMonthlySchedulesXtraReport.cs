/*
 * Monthly schedules report on TableXtraReport, with the same text and arguments as the day-off and
 * vacations variant.
 */
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeesMonthlySchedulesXtraReport : TableXtraReport
    {
        public EmployeesMonthlySchedulesXtraReport(Logic logic) : base(logic, Resx.ReportMonthlyScale)
        {
        }

        /// <summary>
        /// The title is empty. Schedule and reason details follow the month-and-year period.
        /// </summary>
        public void addData(DataTable schedulesDetails, DataTable data, DataTable reasonsDetails, string month, int year, bool brandConfig)
        {
            Layout("", data, month + " " + year, schedulesDetails, reasonsDetails);
        }
    }
}
