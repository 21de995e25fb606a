/*
 * Week-schedule table report; addData passes the title, the data, the week interval text, the year
 * and the day descriptions straight to the base Layout.
 */
using System;
using System.Collections;
using System.Data;
using time.track;
using time.track.logic;
using time.track.logic.Resources.Localization;

public class EmployeesWeekSchedulesWithDepartmentXtraReport : TableXtraReport
{
    public EmployeesWeekSchedulesWithDepartmentXtraReport(Logic logic) : base(logic, Resx.WeekReport)
    {
    }

    public void addData(DataTable data, string weekIntervalText, int year, Hashtable daysDescription, string title, bool brandConfig)
    {
        Layout(title, data, weekIntervalText, year, daysDescription);
    }
}
