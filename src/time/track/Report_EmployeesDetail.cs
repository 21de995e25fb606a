/*
 * Builds the employee details report on the shared table layout; the title is always the report's
 * own, with the username printed beneath it.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class Report_EmployeesDetail : TableXtraReport
    {
        public Report_EmployeesDetail(Logic logic) : base(logic, Resx.ReportDetailsEmployee)
        {
        }

        public void addData(DataTable data, string username)
        {
            Layout("", data, username);
        }
    }
}
