/*
 * Builds the weekly accumulated report under the title passed to its constructor, with the period,
 * company name and one header line per employee above the data.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportAccumulatedPerWeek : TableXtraReport
    {
        public XtraReportAccumulatedPerWeek(Logic logic, string title) : base(logic, title)
        {
        }

        public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string companyName, bool brandConfig)
        {
            Layout("", data, Period(start, stop), companyName, employees);
        }
    }
}
