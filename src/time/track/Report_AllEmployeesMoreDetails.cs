/*
 * Builds the employees report on the shared table layout, keeping its own title and printing the
 * username as the only header line.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class Report_AllEmployeesMoreDetails : TableXtraReport
    {
        public Report_AllEmployeesMoreDetails(Logic logic) : base(logic, Resx.ReportEmployees)
        {
        }

        public void addReportData(DataTable data, string username)
        {
            Layout("", data, username);
        }
    }
}
