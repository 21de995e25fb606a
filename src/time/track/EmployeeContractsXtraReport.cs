/*
 * Contracts report on TableXtraReport. The period arrives as ready-made text, not dates, and goes
 * to Layout with the title and rows.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeeContractsXtraReport : TableXtraReport
    {
        public EmployeeContractsXtraReport(Logic logic) : base(logic, Resx.Contracts)
        {
        }

        public void addReportData(DataTable data, string period, string title, bool brandConfig)
        {
            Layout(title, data, period);
        }
    }
}
