/*
 * Absenteeism table report on TableXtraReport, given the Resx.Absenteeism text, that sends rows,
 * period and totals to Layout.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class AbsenteeismXtraReport : TableXtraReport
    {
        public AbsenteeismXtraReport(Logic logic) : base(logic, Resx.Absenteeism)
        {
        }

        /// <summary>
        /// The title is empty. The six totals come preformatted as strings and follow the period.
        /// </summary>
        public void addData(DataTable data, DateTime start, DateTime stop, string totalMinHours, string totalAbs, string totalFault, string totalDelays, string totalAbsences, string averageAbsenteeism, bool brandConfig)
        {
            Layout("", data, Period(start, stop), totalMinHours, totalAbs, totalFault, totalDelays, totalAbsences, averageAbsenteeism);
        }
    }
}
