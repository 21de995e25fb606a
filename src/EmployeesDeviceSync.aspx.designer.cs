using System;
using System.Collections;
using System.Data;

public partial class EmployeesDeviceSync
{
    protected DataTable _dtAllEmployees
    {
        get { return (DataTable)Session["_dtAllEmployees"]; }
        set { Session["_dtAllEmployees"] = value; }
    }
    protected DataTable _dtEmployees
    {
        get { return (DataTable)Session["_dtEmployees"]; }
        set { Session["_dtEmployees"] = value; }
    }
}
