/*
 * Gives the temperature report page a field for its report data table.
 */
using System;
using System.Collections;
using System.Data;

public partial class TemperatureReport
{
    private DataTable dtReportTemperature;
}
