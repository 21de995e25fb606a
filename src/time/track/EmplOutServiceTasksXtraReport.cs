/*
 * Table report with a caller-given title. Layout receives an empty title, the rows, the period,
 * the company name and the selected tasks table.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class EmplOutServiceTasksXtraReport : TableXtraReport
    {
        public EmplOutServiceTasksXtraReport(Logic logic, string title) : base(logic, title)
        {
        }

        public void addData(DataTable data, DateTime start, DateTime stop, string companyName, bool brandConfig, DataTable selectedTasks)
        {
            Layout("", data, Period(start, stop), companyName, selectedTasks);
        }
    }
}
