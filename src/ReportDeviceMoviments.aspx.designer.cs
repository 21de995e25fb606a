using System;
using System.Collections;
using System.Data;

public partial class ReportDeviceMoviments
{
    private DataTable dtResultReportDeviceMoviments;
}
