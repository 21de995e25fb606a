/*
 * Builds the meal-allowance report. For each id parsed from the SQL-style list, it reads that
 * employee's work resume over the period and keeps the days flagged with a meal, adding one result
 * row for each. Both ref tables are rebuilt on every call, and the returned table is result
 * itself.
 */
using System;
using System.Data;
using time.track.logic;

namespace Reporting
{
    public class logicReportMealAllowance
    {
        /// <summary>
        /// The days of the work resume that give the employee a meal, with the hours worked on them.
        /// idEmployees is a list written for SQL ('…', '…').
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, string idEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable employees)
        {
            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("number", typeof(Int32));
            result.Columns.Add("name", typeof(string));
            result.Columns.Add("date", typeof(string));
            result.Columns.Add("efectiveHours", typeof(string));
            employees = logicReportGeneral.EmployeesTable();

            foreach (string idEmployee in logicReportGeneral.Ids(idEmployees))
            {
                DataTable days = pLogic.DbMethods.GetWorkResume(searchStart, searchStop, idEmployee, "", false, false, false, false, false, false);
                foreach (DataRow day in days.Rows)
                {
                    // Days with an empty meal value are skipped before Convert.ToBoolean sees
                    // them; otherwise only a true flag keeps the day.
                    if (logicReportGeneral.Text(day, "meal") == "" || !Convert.ToBoolean(day["meal"]))
                    {
                        continue;
                    }
                    // This is reached only for a meal day, so an employee with no meal day never
                    // enters the employees table.
                    logicReportGeneral.AddEmployee(pLogic, employees, idEmployee);
                    result.Rows.Add(idEmployee, Convert.ToInt32(day["number"]), day["emplName"].ToString(), Convert.ToDateTime(day["date"]).ToString("yyyy-MM-dd"), logicReportGeneral.Hours(day, "efectiveWorkHours"));
                }
            }
            return result;
        }
    }
}
