using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_TaskManagementSectorsMovements
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxButton ASPxButtonNew;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected global::DevExpress.Web.ASPxDropDownEdit ASPxDropDownEdit1;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::SelectionTree SelectionTree;
    public bool EditTask;
    protected DataTable _dtSectors
    {
        get { return (DataTable)Session["_dtSectors"]; }
        set { Session["_dtSectors"] = value; }
    }
    protected DataTable dtTaskManagementSectorsMovements
    {
        get { return (DataTable)Session["dtTaskManagementSectorsMovements"]; }
        set { Session["dtTaskManagementSectorsMovements"] = value; }
    }
    protected string idTaskManagementEmployeesOrMachinesMovements
    {
        get { return (string)Session["idTaskManagementEmployeesOrMachinesMovements"]; }
        set { Session["idTaskManagementEmployeesOrMachinesMovements"] = value; }
    }
}
