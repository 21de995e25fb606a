/*
 * Registers every selected employee in the second table, then asks the database for the
 * hour-package totals of all of them in one call. The ids are passed as a quoted, comma-separated
 * list such as 'a', 'b'. A null answer becomes an empty table, so the result is never null.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using time.track.logic;

namespace Reporting
{
    public class logicReportPackageHoursTotalsPeriod
    {
        /// <summary>
        /// The hour-package totals of the employees over the period, as the database sums them.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees)
        {
            selectedEmployees = logicReportGeneral.EmployeesTable();
            foreach (object idEmployee in selectedIdEmployees)
            {
                logicReportGeneral.AddEmployee(pLogic, selectedEmployees, idEmployee.ToString());
            }
            string ids = string.Join(", ", selectedIdEmployees.Cast<object>().Select(id => string.Format("'{0}'", id)));
            result = pLogic.DbMethods.GetAllHoursPackageFiltrerByAllEmployeesMonth(ids, searchStart, searchStop) ?? new DataTable();
            return result;
        }
    }
}
