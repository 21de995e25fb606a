/*
 * Package-hours daily summary with movement details, on TableXtraReport with the
 * Resx.DailySummaryOfPackageHours text.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmplDayResumeMovsWithPackageHoursAndMovsDetailsXtraReport : TableXtraReport
    {
        public EmplDayResumeMovsWithPackageHoursAndMovsDetailsXtraReport(Logic logic) : base(logic, Resx.DailySummaryOfPackageHours)
        {
        }

        /// <summary>
        /// Forwards title, rows, the period text from the two dates, company name and employees
        /// table to Layout, in that order.
        /// </summary>
        public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), companyName, employees);
        }
    }
}
