/*
 * Flattens each selected employee's daily hour-package resumes over the period into one table,
 * with the employee id and the day in front of every row. The result's columns grow as resumes
 * arrive: a column not yet present is added with the type of the first resume that brings it, so
 * rows added earlier hold DBNull there. Every selected employee is registered in the second table,
 * even one with no resume.
 */
using System;
using System.Collections;
using System.Data;
using time.track.logic;

namespace Reporting
{
    public class logicReportPackageHoursDetailsPeriod
    {
        /// <summary>
        /// The hour-package resume of each employee for each day of the period, with the employee
        /// and the day in front.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees)
        {
            result = new DataTable();
            result.Columns.Add("idEmployee", typeof(string));
            result.Columns.Add("date", typeof(string));
            selectedEmployees = logicReportGeneral.EmployeesTable();

            foreach (object id in selectedIdEmployees)
            {
                string idEmployee = id.ToString();
                logicReportGeneral.AddEmployee(pLogic, selectedEmployees, idEmployee);
                // Starts at midnight of searchStart and steps whole days while the day is not
                // after searchStop, so the stop's own day is included whatever its time.
                for (DateTime day = searchStart.Date; day <= searchStop; day = day.AddDays(1))
                {
                    DataTable resume = pLogic.DbMethods.GetHoursPackageResumeDay(idEmployee, day);
                    if (resume == null)
                    {
                        continue;
                    }
                    foreach (DataColumn column in resume.Columns)
                    {
                        if (!result.Columns.Contains(column.ColumnName))
                        {
                            result.Columns.Add(column.ColumnName, column.DataType);
                        }
                    }
                    foreach (DataRow row in resume.Rows)
                    {
                        DataRow line = result.NewRow();
                        foreach (DataColumn column in resume.Columns)
                        {
                            line[column.ColumnName] = row[column];
                        }
                        // These are set after the copy, so they win if a resume has its own
                        // idEmployee or date column.
                        line["idEmployee"] = idEmployee;
                        line["date"] = day.ToString("yyyy-MM-dd");
                        result.Rows.Add(line);
                    }
                }
            }
            return result;
        }
    }
}
