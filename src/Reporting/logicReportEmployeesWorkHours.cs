using System;
using System.Data;
using time.track.logic;

namespace Reporting
{
    public class logicReportEmployeesWorkHours
    {
        /// <summary>
        /// Fills the employee rows of `result` (column idEmployees) with the hours worked on each day,
        /// in the columns gridColumnEmployeeDay1…31 the page made for the period, and the period's
        /// sums in minWorkHours, totalWorkHours and totalExtraHours.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, DateTime searchStart, DateTime searchStop, ref DataTable result)
        {
            foreach (DataRow employee in result.Rows)
            {
                DataTable days = pLogic.DbMethods.GetWorkResume(searchStart, searchStop, employee["idEmployees"].ToString(), "", false, false, false, false, false, false);
                TimeSpan expected = TimeSpan.Zero, worked = TimeSpan.Zero, extra = TimeSpan.Zero;
                foreach (DataRow day in days.Rows)
                {
                    employee["gridColumnEmployeeDay" + Convert.ToDateTime(day["date"]).Day] = logicReportGeneral.Hours(day, "efectiveWorkHours");
                    expected += Span(day, "minWorkHours");
                    worked += Span(day, "efectiveWorkHours");
                    extra += Span(day, "extraHours");
                }
                employee["minWorkHours"] = logicReportGeneral.TotalText(expected);
                employee["totalWorkHours"] = logicReportGeneral.TotalText(worked);
                employee["totalExtraHours"] = logicReportGeneral.TotalText(extra);
            }
            return result;
        }

        private static TimeSpan Span(DataRow day, string column)
        {
            return logicReportGeneral.Text(day, column) == "" ? TimeSpan.Zero : Convert.ToDateTime(day[column]).TimeOfDay;
        }
    }
}
