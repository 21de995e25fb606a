/*
 * Table report titled by its caller; addData hands the title, the data, the formatted period and
 * the employees to Layout.
 */
using System;
using System.Data;
using time.track;
using time.track.logic;

public class EmplDayResumeMovs_WeekXtraReport : TableXtraReport
{
    public EmplDayResumeMovs_WeekXtraReport(Logic logic, string title) : base(logic, title)
    {
    }

    public void addData(DataTable employees, DataTable data, DateTime start, DateTime stop, string title, bool brandConfig)
    {
        Layout(title, data, Period(start, stop), employees);
    }
}
