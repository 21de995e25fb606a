using System;
using System.Collections;
using System.Data;

public partial class TaskManagement_TaskManagementSectors
{
    protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
    protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::SelectionTree SelectionTree;
    public bool EditTask;
    protected DataTable dtTaskManagementSectors
    {
        get { return (DataTable)Session["dtTaskManagementSectors"]; }
        set { Session["dtTaskManagementSectors"] = value; }
    }
    protected string idTaskManagementEmployeesOrMachinesMovements
    {
        get { return (string)Session["idTaskManagementEmployeesOrMachinesMovements"]; }
        set { Session["idTaskManagementEmployeesOrMachinesMovements"] = value; }
    }
}
