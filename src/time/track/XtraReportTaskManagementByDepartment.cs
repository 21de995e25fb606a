/*
 * Hours report built on TableXtraReport whose base text is a fixed Portuguese caption, not a Resx
 * entry. Beside the period and employees, addData passes Layout an integer total.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportTaskManagementByDepartment : TableXtraReport
    {
        public XtraReportTaskManagementByDepartment(Logic logic) : base(logic, "Horas por funcionário/ departamento/ centro de custo")
        {
        }

        public void addData(DataTable employees, DataTable data, int total, DateTime start, DateTime stop, string title, bool brandConfig)
        {
            Layout(title, data, Period(start, stop), total, employees);
        }
    }
}
