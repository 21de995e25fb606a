/*
 * Timesheet report built on TableXtraReport with a fixed caption. addData passes Layout the title,
 * data, Period(start, stop), company, employees and a separate totals table, in that order.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportTimesheet : TableXtraReport
    {
        public XtraReportTimesheet(Logic logic) : base(logic, "Timesheet")
        {
        }

        public void addData(DataTable employees, DataTable data, DataTable totals, DateTime start, DateTime stop, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), companyName, employees, totals);
        }
    }
}
