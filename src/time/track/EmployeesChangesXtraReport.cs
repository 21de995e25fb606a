/*
 * Changes report on TableXtraReport with the Resx.Changes text. The period comes in as ready-made
 * text and goes to Layout with the title and rows.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeesChangesXtraReport : TableXtraReport
    {
        public EmployeesChangesXtraReport(Logic logic) : base(logic, Resx.Changes)
        {
        }

        public void addReportData(DataTable data, string period, string title, bool brandConfig)
        {
            Layout(title, data, period);
        }
    }
}
