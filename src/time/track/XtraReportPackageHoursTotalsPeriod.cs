/*
 * Report of totals by period, built on TableXtraReport. The base gets Logic and the localized
 * Resx.TotalsByPeriod text, and addData passes title, data, period, company and employees to
 * Layout.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportPackageHoursTotalsPeriod : TableXtraReport
    {
        public XtraReportPackageHoursTotalsPeriod(Logic logic) : base(logic, Resx.TotalsByPeriod)
        {
        }

        public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string companyName, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), companyName, employees);
        }
    }
}
