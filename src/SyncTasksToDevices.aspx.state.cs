/*
 * Holds the tasks table in session state under DtTasks across requests of the session.
 */
using System;
using System.Collections;
using System.Data;

public partial class SyncTasksToDevices
{
    protected DataTable DtTasks
    {
        get { return (DataTable)Session["DtTasks"]; }
        set { Session["DtTasks"] = value; }
    }
}
