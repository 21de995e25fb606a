/*
 * Absence types report with days, on TableXtraReport with the Resx.AbsencesType text.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeesAbsencesTypesWithDaysXtraReport : TableXtraReport
    {
        public EmployeesAbsencesTypesWithDaysXtraReport(Logic logic) : base(logic, Resx.AbsencesType)
        {
        }

        /// <summary>
        /// Passes the title, rows, period from start and stop, and company name to Layout.
        /// </summary>
        public void addData(DataTable data, DateTime start, DateTime stop, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), companyName);
        }
    }
}
