/*
 * Builds the vacation overview. The chosen period becomes a first month and a month count, which
 * give one column per month in both the employee table and the department totals, plus a list of
 * those months named in the current culture. For each selected employee found among the
 * aggregates, it counts per month the vacation days inside that month. The department totals are
 * then summed from the finished rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;

namespace Reporting
{
    public class logicReportVacationsOverall
    {
        /// <summary>
        /// Vacation days per employee and month of the chosen period (periodOption 0 month, 1
        /// quarter, 2 semester, 3 year; selectedPeriod is the month 1–12, or the quarter or semester
        /// counted from 0). The totals hold the days per department and month.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, List<Guid> selectedIdEmployees, IEnumerable<EmployeeAggregateDto> employees, int year, int periodOption, int selectedPeriod,
            ref DataTable result, ref DataTable resultTotals, ref DataTable selectedMonths)
        {
            // For example, quarter 2 (periodOption 1, selectedPeriod 2) and semester 1 both start
            // at month 7. Any option other than 0–2 takes the whole year from January.
            int firstMonth = periodOption == 0 ? selectedPeriod : periodOption == 1 ? selectedPeriod * 3 + 1 : periodOption == 2 ? selectedPeriod * 6 + 1 : 1;
            // The last month is firstMonth + months − 1, so the quarter above covers months 7 to
            // 9.
            int months = periodOption == 0 ? 1 : periodOption == 1 ? 3 : periodOption == 2 ? 6 : 12;

            selectedMonths = new DataTable();
            selectedMonths.Columns.Add("month", typeof(Int32));
            selectedMonths.Columns.Add("monthName", typeof(string));
            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("department", typeof(string));
            resultTotals = new DataTable();
            resultTotals.Columns.Add("department", typeof(string));
            for (int month = firstMonth; month < firstMonth + months; month++)
            {
                selectedMonths.Rows.Add(month, CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month));
                // Column names are month plus the month number, such as month7, and the same names
                // are used when filling rows and totals.
                result.Columns.Add("month" + month, typeof(double));
                resultTotals.Columns.Add("month" + month, typeof(double));
            }
            result.Columns.Add("total", typeof(double));
            resultTotals.Columns.Add("total", typeof(double));

            foreach (Guid idEmployee in selectedIdEmployees)
            {
                EmployeeAggregateDto employee = employees.FirstOrDefault(x => x.IdEmployees == idEmployee);
                // An id with no matching aggregate gets no row, so it counts in no department.
                if (employee == null)
                {
                    continue;
                }
                DataRow line = result.NewRow();
                line["idEmployee"] = idEmployee.ToString();
                line["number"] = employee.Employee.Number;
                line["name"] = employee.Employee.Name;
                line["department"] = employee.Department?.Name ?? "";
                double total = 0;
                for (int month = firstMonth; month < firstMonth + months; month++)
                {
                    DateTime start = new DateTime(year, month, 1);
                    // The month ends one second before the next one starts, so the query and the
                    // day loop both cover the whole last day.
                    DateTime end = start.AddMonths(1).AddSeconds(-1);
                    double days = 0;
                    DataTable vacations = pLogic.DbMethods.getEmployeeVacationsByPeriod(idEmployee.ToString(), start, end);
                    if (vacations != null)
                    {
                        foreach (DataRow vacation in vacations.Rows)
                        {
                            // Only the days of the vacation that fall in this month count.
                            DateTime from = Convert.ToDateTime(vacation["startDate"]).Date;
                            DateTime to = Convert.ToDateTime(vacation["endDate"]).Date;
                            // Counting runs from the later of the vacation start and the month
                            // start to the earlier of the vacation end and the month end. For
                            // example, the 29th of a 30-day month to the 2nd of the next counts 2
                            // days in each month.
                            for (DateTime day = from < start ? start : from; day <= to && day <= end; day = day.AddDays(1))
                            {
                                days++;
                            }
                        }
                    }
                    line["month" + month] = days;
                    total += days;
                }
                line["total"] = total;
                result.Rows.Add(line);
            }

            // Employees without a department are grouped under the empty name.
            foreach (var department in result.AsEnumerable().GroupBy(r => r["department"].ToString()))
            {
                DataRow line = resultTotals.NewRow();
                line["department"] = department.Key;
                for (int month = firstMonth; month < firstMonth + months; month++)
                {
                    line["month" + month] = department.Sum(r => (double)r["month" + month]);
                }
                line["total"] = department.Sum(r => (double)r["total"]);
                resultTotals.Rows.Add(line);
            }
            return result;
        }
    }
}
