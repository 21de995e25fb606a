/*
 * Builds the weekly movements per device report; the integer total prints as its own header line
 * between the period and the devices table, so a zero total still shows.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportEmployeesByDevice : TableXtraReport
    {
        public XtraReportEmployeesByDevice(Logic logic) : base(logic, Resx.MovementsPerDeviceWeekly)
        {
        }

        public void addData(DataTable devices, DataTable data, int total, DateTime start, DateTime stop, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), total, devices);
        }
    }
}
