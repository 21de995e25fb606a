/*
 * Builds the per-device accumulated report: the period line, then the devices table as a column
 * line and one line per device, sit above the data rows.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportAccumulatedPerDevice : TableXtraReport
    {
        public XtraReportAccumulatedPerDevice(Logic logic) : base(logic, Resx.ReportAccumulatedPerDevice)
        {
        }

        public void addData(DataTable devices, DataTable data, DateTime start, DateTime stop, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), devices);
        }
    }
}
