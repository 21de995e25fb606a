using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_TaskManagementSectorsValidation
{
    protected DataTable sessionDataTableTaskManagement
    {
        get { return (DataTable)Session["sessionDataTableTaskManagement"]; }
        set { Session["sessionDataTableTaskManagement"] = value; }
    }
}
