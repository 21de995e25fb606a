/*
 * Computes a daily and a running hour balance per employee. It parses the quoted id list and takes
 * the work-resume days from logicReportGeneral.ConsultData. It then walks each employee's days,
 * adding worked less expected hours to a running sum that restarts for each employee.
 */
using System;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportBalance
    {
        /// <summary>
        /// One row per employee and day of the work resume: expected and worked hours, the day's
        /// balance (worked less expected) and the balance accumulated over the period.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, string idEmployees, DateTime searchStart, DateTime searchStop, bool notUsed1, bool notUsed2, ref DataTable result, ref DataTable selectedEmployees, bool notUsed3)
        {
            DataTable days = new DataTable();
            DataTable none = new DataTable();
            // Ids strips the quotes, so 'a', 'b' becomes a and b. An employee with no days is left
            // out of selectedEmployees and so gets no result rows.
            logicReportGeneral.ConsultData(pLogic, new System.Collections.ArrayList(logicReportGeneral.Ids(idEmployees)), searchStart, searchStop, false, false, false, false, false, false,
                ref days, ref none, ref none, ref none, ref none, ref selectedEmployees, ref none, ref none, ref none, ref none);

            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("expectedHours", typeof(string));
            result.Columns.Add("efectiveHours", typeof(string));
            result.Columns.Add("balanceDay", typeof(string));
            result.Columns.Add("balanceAccumulated", typeof(string));
            foreach (DataRow employee in selectedEmployees.Rows)
            {
                TimeSpan accumulated = TimeSpan.Zero;
                foreach (DataRow day in days.Select(string.Format("idEmployee = '{0}'", employee["idEmployee"])))
                {
                    // The sign is written separately because TotalText truncates hours toward
                    // zero: -0.5 hours alone would print 00:30. Worked 9 against expected 8 gives
                    // 01:00. A next day of 6.5 against 8 then gives -01:30, with an accumulated
                    // -00:30.
                    TimeSpan balance = TimeSpan.FromHours(Convert.ToDouble(day["HoursEfectiveWork"]) - Convert.ToDouble(day["HoursExpectedWork"]));
                    accumulated += balance;
                    result.Rows.Add(employee["idEmployee"], employee["number"], employee["name"], day["date"], day["expectedHours"], day["efectiveHours"],
                        (balance < TimeSpan.Zero ? "-" : "") + logicReportGeneral.TotalText(balance.Duration()),
                        (accumulated < TimeSpan.Zero ? "-" : "") + logicReportGeneral.TotalText(accumulated.Duration()));
                }
            }
            return result;
        }
    }
}
