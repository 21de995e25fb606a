using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_TaskManagementSectorsMovementsSimple
{
    public bool EditTask;
    protected DataTable _dtSectors
    {
        get { return (DataTable)Session["_dtSectors"]; }
        set { Session["_dtSectors"] = value; }
    }
    protected DataTable dtTaskManagementSectorsMovementsSimple
    {
        get { return (DataTable)Session["dtTaskManagementSectorsMovementsSimple"]; }
        set { Session["dtTaskManagementSectorsMovementsSimple"] = value; }
    }
    protected string idSectorsMovements
    {
        get { return (string)Session["idSectorsMovements"]; }
        set { Session["idSectorsMovements"] = value; }
    }
    protected string idTaskManagementEmployeesOrMachinesMovements
    {
        get { return (string)Session["idTaskManagementEmployeesOrMachinesMovements"]; }
        set { Session["idTaskManagementEmployeesOrMachinesMovements"] = value; }
    }
    protected string idTaskManagementSectors
    {
        get { return (string)Session["idTaskManagementSectors"]; }
        set { Session["idTaskManagementSectors"] = value; }
    }
}
