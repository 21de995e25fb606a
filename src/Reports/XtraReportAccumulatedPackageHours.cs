/*
 * Accumulated package-hours table report; addData lays out the title and data with a ready-made
 * period text and the company name.
 */
using System;
using System.Data;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;

public class XtraReportAccumulatedPackageHours : TableXtraReport
{
    public XtraReportAccumulatedPackageHours(Logic logic) : base(logic, Resx.AccumulatedPackageHours)
    {
    }

    public void addData(DataTable data, string period, string companyName, string title, bool brandConfig)
    {
        Layout(title, data, period, companyName);
    }
}
