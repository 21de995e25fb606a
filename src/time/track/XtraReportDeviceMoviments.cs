/*
 * Builds the device movements report under its own title, with the period printed as two
 * dd-MM-yyyy dates joined by a dash above the data.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportDeviceMoviments : TableXtraReport
    {
        public XtraReportDeviceMoviments(Logic logic) : base(logic, Resx.DevicesMovements)
        {
        }

        public void addData(DataTable data, DateTime start, DateTime stop, bool brandConfig)
        {
            Layout("", data, Period(start, stop));
        }
    }
}
