/*
 * Table report whose title the caller supplies to the base constructor.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class EmplNotTratedMovsXtraReport : TableXtraReport
    {
        public EmplNotTratedMovsXtraReport(Logic logic, string title) : base(logic, title)
        {
        }

        /// <summary>
        /// A second title goes to Layout, together with the rows and period.
        /// </summary>
        public void addData(DataTable data, DateTime start, DateTime stop, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop));
        }
    }
}
