/*
 * Vacations summary report on TableXtraReport. Layout receives the caller's title, the rows, the
 * year and the username.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeesVacacionsResumeXtraReport : TableXtraReport
    {
        public EmployeesVacacionsResumeXtraReport(Logic logic) : base(logic, Resx.ReportVacationsResume)
        {
        }

        public void addData(DataTable data, int year, string username, string title, bool brandConfig)
        {
            Layout(title, data, year, username);
        }
    }
}
