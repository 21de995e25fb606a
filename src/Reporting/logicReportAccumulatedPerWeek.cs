/*
 * Rolls the general day summary up into weeks. It asks logicReportGeneral.ConsultData for the days
 * with every option off. It then groups them by employee and week number and adds one row per
 * group with its day count, first and last dates, and summed hours.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportAccumulatedPerWeek
    {
        /// <summary>
        /// One row per employee and week of the year: the days with a work resume and the sums of
        /// expected, worked and extra hours over them.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, bool notUsed, ref DataTable result, ref DataTable selectedEmployees)
        {
            DataTable days = new DataTable();
            DataTable none = new DataTable();
            // Every unwanted table goes to none, so each one overwrites the last; only days and
            // selectedEmployees are kept.
            logicReportGeneral.ConsultData(pLogic, selectedIdEmployees, searchStart, searchStop, false, false, false, false, false, false,
                ref days, ref none, ref none, ref none, ref none, ref selectedEmployees, ref none, ref none, ref none, ref none);

            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("week", typeof(string));
            result.Columns.Add("startDate", typeof(string));
            result.Columns.Add("endDate", typeof(string));
            result.Columns.Add("days", typeof(Int32));
            result.Columns.Add("expectedHours", typeof(string));
            result.Columns.Add("efectiveHours", typeof(string));
            result.Columns.Add("extraHours", typeof(string));
            // The key is the week number alone, as weekCalc holds it. startDate and endDate are
            // the dateStr of the group's first and last rows.
            foreach (var week in days.AsEnumerable().GroupBy(d => new { idEmployee = d["idEmployee"].ToString(), week = d["weekCalc"].ToString() }))
            {
                DataRow first = week.First();
                // Sums a decimal-hour column and formats the total: 8.5 and 9.75 give 18.25 hours,
                // shown as 18:15.
                Func<string, string> sum = column => logicReportGeneral.TotalText(TimeSpan.FromHours(week.Sum(d => Convert.ToDouble(d[column]))));
                result.Rows.Add(first["idEmployee"], first["number"], first["name"], week.Key.week, first["dateStr"], week.Last()["dateStr"], week.Count(),
                    sum("HoursExpectedWork"), sum("HoursEfectiveWork"), sum("HoursExtra"));
            }
            return result;
        }
    }
}
