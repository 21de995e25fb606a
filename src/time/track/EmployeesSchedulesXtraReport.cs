/*
 * Weekly schedules report on TableXtraReport. Layout receives an empty title, rows, the week text,
 * the year and the daysDescription hashtable.
 */
using System;
using System.Collections;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class EmployeesSchedulesXtraReport : TableXtraReport
    {
        public EmployeesSchedulesXtraReport(Logic logic) : base(logic, Resx.ReportWeeklyScale)
        {
        }

        public void addData(DataTable data, string week, int year, Hashtable daysDescription, bool brandConfig)
        {
            Layout("", data, week, year, daysDescription);
        }
    }
}
