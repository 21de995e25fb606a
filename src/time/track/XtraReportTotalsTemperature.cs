/*
 * Temperature totals report built on TableXtraReport with the localized Resx.TemperatureReport
 * text. addData calls Layout with only an empty title and the data.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportTotalsTemperature : TableXtraReport
    {
        public XtraReportTotalsTemperature(Logic logic) : base(logic, Resx.TemperatureReport)
        {
        }

        public void addData(DataTable data, bool brandConfig)
        {
            Layout("", data);
        }
    }
}
