/*
 * Daily-summary table report: addData hands the title, the data, the start–stop period as Period
 * formats it, the company name and the employees to the base Layout.
 */
using System;
using System.Data;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;

public class EmplDayResumeMovsWithoutExtraHoursXtraReport : TableXtraReport
{
    public EmplDayResumeMovsWithoutExtraHoursXtraReport(Logic logic) : base(logic, Resx.ReportDailySummary)
    {
    }

    public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string companyName, string title, bool brandConfig)
    {
        Layout(title, data, Period(start, stop), companyName, employees);
    }
}
