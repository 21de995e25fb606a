using System;
using System.Collections;
using System.Data;

public partial class ReportAccessMoviments
{
    private DataTable result2;
    private DataTable employeesReport;
    private string idLastEmployee;
}
