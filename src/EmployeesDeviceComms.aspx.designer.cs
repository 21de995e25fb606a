using System;
using System.Collections;
using System.Data;

public partial class EmployeesDeviceComms
{
    protected DataTable movs
    {
        get { return (DataTable)Session["movs"]; }
        set { Session["movs"] = value; }
    }
}
