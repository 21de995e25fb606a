/*
 * Actual-work table report that also takes a company name; addData passes title, data, formatted
 * period, company name and employees to Layout.
 */
using System;
using System.Data;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;

public class XtraReportEfectiveWorkWithParamExtraHours : TableXtraReport
{
    public XtraReportEfectiveWorkWithParamExtraHours(Logic logic) : base(logic, Resx.ActualWork)
    {
    }

    public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string companyName, string title, bool brandConfig)
    {
        Layout(title, data, Period(start, stop), companyName, employees);
    }
}
