/*
 * Monthly accumulated-salary report built on TableXtraReport. addData gives Layout a single date
 * instead of a period, formatted dd-MM-yyyy, so the seventh of March becomes 07-03- followed by
 * the four-digit year.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportSalary : TableXtraReport
    {
        public XtraReportSalary(Logic logic) : base(logic, Resx.AccumulatedSalaryPerMonth)
        {
        }

        public void addData(DataTable data, DateTime date, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, date.ToString("dd-MM-yyyy"), companyName);
        }
    }
}
