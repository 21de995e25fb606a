/*
 * Machines table kept in session: null until first set, then kept across postbacks.
 */
using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_MachinesList
{
    protected DataTable sessionDataTableMachines
    {
        get { return (DataTable)Session["sessionDataTableMachines"]; }
        set { Session["sessionDataTableMachines"] = value; }
    }
}
