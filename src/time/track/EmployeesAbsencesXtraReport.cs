/*
 * Absences report on TableXtraReport with the Resx.Faults text. Layout receives the caller's
 * title, the rows and the period built from start and stop.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeesAbsencesXtraReport : TableXtraReport
    {
        public EmployeesAbsencesXtraReport(Logic logic) : base(logic, Resx.Faults)
        {
        }

        public void addData(DataTable data, DateTime start, DateTime stop, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop));
        }
    }
}
