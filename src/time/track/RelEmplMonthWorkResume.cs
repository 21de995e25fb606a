/*
 * Builds the monthly summary report on the shared table layout, with the period and five totals as
 * header lines above the data.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class RelEmplMonthWorkResume : TableXtraReport
    {
        public RelEmplMonthWorkResume(Logic logic) : base(logic, Resx.ReportMonthlySummary)
        {
        }

        public void addData(DataTable data, DateTime start, DateTime stop, string totalVacations, string totalMinTime, string totalEfectiveTime, string totalUnjustifiedTime, string totalJustifiedTime, string title, bool brandConfig)
        {
            // An empty title falls back to the monthly summary title, and an empty total prints no
            // line.
            Layout(title, data, Period(start, stop), totalVacations, totalMinTime, totalEfectiveTime, totalUnjustifiedTime, totalJustifiedTime);
        }
    }
}
