/*
 * Builds the expenses per employee report from two lists turned into tables: expenses become the
 * data rows and employees a header block after the period line, under a fixed title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic;
using time.track.logic.Dtos;

namespace time.track
{
    public class XtraReportExpensesByEmployees : TableXtraReport
    {
        public XtraReportExpensesByEmployees(Logic logic) : base(logic, "Despesas por funcionário")
        {
        }

        public void addData(List<ExpenseWithApprovalsDto> expenses, List<EmployeeReportDto> employees, DateTime start, DateTime stop, bool brandConfig)
        {
            Layout("", ToTable(expenses), Period(start, stop), ToTable(employees));
        }
    }
}
