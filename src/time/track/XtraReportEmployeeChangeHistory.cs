/*
 * Builds the employee history report from a list: each public property of the history item becomes
 * a column and each item a row, under the filter text line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic;
using time.track.logic.Dtos;

namespace time.track
{
    public class XtraReportEmployeeChangeHistory : TableXtraReport
    {
        public XtraReportEmployeeChangeHistory(Logic logic) : base(logic, "Histórico funcionários")
        {
        }

        public void addReportData(List<EmployeeChangeHistory> data, string filterText, string title, bool brandConfig)
        {
            Layout(title, ToTable(data), filterText);
        }
    }
}
