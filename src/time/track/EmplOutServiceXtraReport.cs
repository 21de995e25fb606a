/*
 * Hours-by-employees report on TableXtraReport with the Resx.HoursByEmployees text.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmplOutServiceXtraReport : TableXtraReport
    {
        public EmplOutServiceXtraReport(Logic logic) : base(logic, Resx.HoursByEmployees)
        {
        }

        /// <summary>
        /// Layout receives an empty title, rows, the period, company name and the employees table.
        /// </summary>
        public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string companyName, bool brandConfig)
        {
            Layout("", data, Period(start, stop), companyName, employees);
        }
    }
}
