/*
 * Builds the per-zone accumulated report; an empty title keeps the zone title, and the period and
 * the employees table head the data rows.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportAccumulatedPerZone : TableXtraReport
    {
        public XtraReportAccumulatedPerZone(Logic logic) : base(logic, Resx.ReportAccumulatedPerZone)
        {
        }

        public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), employees);
        }
    }
}
