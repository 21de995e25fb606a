/*
 * Produces the timesheet. The day rows and the selected employees come from
 * logicReportGeneral.ConsultData with all six flags false; the eight other output tables all go
 * into one scratch variable and are not read. Then one totals row is built per selected employee
 * from that employee's day rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportTimesheet
    {
        /// <summary>
        /// The days of the work resume, and per employee the sums of expected, worked, late and
        /// extra hours over them.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees, ref DataTable totalEmployees)
        {
            DataTable none = new DataTable();
            logicReportGeneral.ConsultData(pLogic, selectedIdEmployees, searchStart, searchStop, false, false, false, false, false, false,
                ref result, ref none, ref none, ref none, ref none, ref selectedEmployees, ref none, ref none, ref none, ref none);

            totalEmployees = new DataTable();
            totalEmployees.Columns.Add("idEmployee", typeof(string));
            totalEmployees.Columns.Add("number", typeof(Int32));
            totalEmployees.Columns.Add("name", typeof(string));
            totalEmployees.Columns.Add("days", typeof(Int32));
            totalEmployees.Columns.Add("expectedHours", typeof(string));
            totalEmployees.Columns.Add("efectiveHours", typeof(string));
            totalEmployees.Columns.Add("lateHours", typeof(string));
            totalEmployees.Columns.Add("extraHours", typeof(string));
            foreach (DataRow employee in selectedEmployees.Rows)
            {
                var days = result.Select(string.Format("idEmployee = '{0}'", employee["idEmployee"]));
                // The summed columns hold decimal hours, and their sum is rounded to whole
                // minutes, so 7.5 and 0.25 give 465 minutes before TotalText formats them. An
                // employee with no day rows gets 0 days and zero sums.
                Func<string, string> sum = column => logicReportGeneral.TotalText(TimeSpan.FromMinutes(Math.Round(days.Sum(d => Convert.ToDouble(d[column])) * 60)));
                totalEmployees.Rows.Add(employee["idEmployee"], employee["number"], employee["name"], days.Length,
                    sum("HoursExpectedWork"), sum("HoursEfectiveWork"), sum("HoursLateTime"), sum("HoursExtra"));
            }
            return result;
        }
    }
}
