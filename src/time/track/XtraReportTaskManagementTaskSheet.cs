/*
 * Task-sheet report built on TableXtraReport with a fixed caption. Like the day sheet, addData
 * calls Layout with an empty title, a data table and a details table.
 */
using System;
using System.Data;
using time.track.logic;

namespace time.track
{
    public class XtraReportTaskManagementTaskSheet : TableXtraReport
    {
        public XtraReportTaskManagementTaskSheet(Logic logic) : base(logic, "Folha de tarefa")
        {
        }

        public void addData(DataTable data, DataTable details, bool brandConfig)
        {
            Layout("", data, details);
        }
    }
}
