/*
 * A second vacation-by-group report that uses the same Resx.VacationByGroup text and the same
 * Layout call as XtraReportVacationsOverall. Only its class differs.
 */
using System;
using System.Data;
using time.track.logic;
using time.track.logic.Resources.Localization;

namespace time.track
{
    public class XtraReportVacationsOverallWithDepartment : TableXtraReport
    {
        public XtraReportVacationsOverallWithDepartment(Logic logic) : base(logic, Resx.VacationByGroup)
        {
        }

        public void addData(DataTable months, DataTable data, DataTable totals, bool brandConfig)
        {
            Layout("", data, months, totals);
        }
    }
}
