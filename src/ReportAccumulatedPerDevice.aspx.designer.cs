using System;
using System.Collections;
using System.Data;

public partial class ReportAccumulatedPerDevice
{
    private DataTable result;
    private DataTable selectedDevices;
}
