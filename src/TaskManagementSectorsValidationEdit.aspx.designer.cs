using System;
using System.Collections;
using System.Data;

public partial class TaskManagementSectorsValidationEdit
{
    public bool EditTask;
    protected DataTable dtTaskManagementSectorsValidationEdit
    {
        get { return (DataTable)Session["dtTaskManagementSectorsValidationEdit"]; }
        set { Session["dtTaskManagementSectorsValidationEdit"] = value; }
    }
    protected string idTaskManagementSectorsValidationEdit
    {
        get { return (string)Session["idTaskManagementSectorsValidationEdit"]; }
        set { Session["idTaskManagementSectorsValidationEdit"] = value; }
    }
}
