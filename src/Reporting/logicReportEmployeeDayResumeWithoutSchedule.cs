using System;
using System.Collections;
using System.Data;
using time.track.logic;

namespace Reporting
{
    public class logicReportEmployeeDayResumeWithoutSchedule
    {
        /// <summary>
        /// The days of the work resume with their punches, as the general day summary gives them.
        /// </summary>
        public static DataTable ConsultData(Logic pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, ref DataTable result, ref DataTable selectedEmployees)
        {
            DataTable none = new DataTable();
            logicReportGeneral.ConsultData(pLogic, selectedIdEmployees, searchStart, searchStop, false, false, false, false, false, false,
                ref result, ref none, ref none, ref none, ref none, ref selectedEmployees, ref none, ref none, ref none, ref none);
            return result;
        }
    }
}
