/*
 * Holds two tables and an integer total in fields, so none outlives the request.
 */
using System;
using System.Collections;
using System.Data;

public partial class ReportEmployeesByDevice
{
    private DataTable result;
    private DataTable selectedDevices;
    private int totalFinal;
}
