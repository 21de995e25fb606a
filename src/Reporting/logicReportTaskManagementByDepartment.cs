/*
 * Sums, per employee and cost centre, the time spent on that centre's tasks, walking the
 * employee's punches over the period in date order. A punch whose work code belongs to the centre
 * opens an interval, and the next punch closes it whatever its own code. Pairs with zero time are
 * dropped. Each kept row adds its whole minutes to total and registers its employee in the second
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportTaskManagementByDepartment
    {
        /// <summary>
        /// One row per cost centre and employee with the time spent on the cost centre's tasks: a
        /// punch with a task's code opens time that the employee's next punch closes. tasksByCostCenter
        /// holds per cost centre id its name and its task codes written for SQL; total is the sum in
        /// minutes.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, Dictionary<string, Tuple<string, string>> tasksByCostCenter, ArrayList selectedDepartments, string idEmployees, string taskCodes,
            DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees, ref int total)
        {
            result = new DataTable();
            result.Columns.Add("idCostCenter", typeof(string));
            result.Columns.Add("costCenter", typeof(string));
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("hours", typeof(string));
            result.Columns.Add("minutes", typeof(Int32));
            selectedEmployees = logicReportGeneral.EmployeesTable();
            total = 0;

            DataTable movements = pLogic.DbMethods.GetEmployeeAllMovimentsByListIdEmployeesAndInterval(idEmployees, searchStart, searchStop);
            if (movements == null)
            {
                // With no movements, the empty result is returned and total stays zero.
                return result;
            }
            foreach (string idEmployee in logicReportGeneral.Ids(idEmployees))
            {
                DataRow[] punches = movements.Select(string.Format("idEmployees = '{0}'", idEmployee), "date ASC");
                foreach (var costCenter in tasksByCostCenter)
                {
                    var codes = logicReportGeneral.Ids(costCenter.Value.Item2);
                    TimeSpan time = TimeSpan.Zero;
                    // The last punch can only close an interval, so an employee with fewer than
                    // two punches counts no time.
                    for (int i = 0; i + 1 < punches.Length; i++)
                    {
                        if (codes.Contains(punches[i]["workCode"].ToString()))
                        {
                            // For example, punches at 08:00 (a centre code), 12:00 and 13:00 give
                            // 4 hours. The 12:00–13:00 interval counts only if the 12:00 punch
                            // also carries a centre code.
                            time += Convert.ToDateTime(punches[i + 1]["date"]) - Convert.ToDateTime(punches[i]["date"]);
                        }
                    }
                    if (time == TimeSpan.Zero)
                    {
                        continue;
                    }
                    logicReportGeneral.AddEmployee(pLogic, selectedEmployees, idEmployee);
                    DataRow employee = selectedEmployees.Select(string.Format("idEmployee = '{0}'", idEmployee)).FirstOrDefault();
                    // Number and name fall back to 0 and an empty string when the second table has
                    // no row for the employee.
                    result.Rows.Add(costCenter.Key, costCenter.Value.Item1, idEmployee, employee?["number"] ?? 0, employee?["name"] ?? "", logicReportGeneral.TotalText(time), (int)time.TotalMinutes);
                    total += (int)time.TotalMinutes;
                }
            }
            return result;
        }
    }
}
