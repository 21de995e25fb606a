/*
 * Day-sheet report built on TableXtraReport with a fixed caption. addData calls Layout with an
 * empty title, a main data table and a details table, and passes no period.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportTaskManagementDaySheet : TableXtraReport
    {
        public XtraReportTaskManagementDaySheet(Logic logic) : base(logic, "Folha do dia")
        {
        }

        public void addData(DataTable data, DataTable details, bool brandConfig)
        {
            Layout("", data, details);
        }
    }
}
