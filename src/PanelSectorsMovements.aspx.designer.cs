using System.Data;

public partial class TaskManagement_PanelSectorsMovements
{
    protected global::DevExpress.Web.ASPxLabel ASPxLabelTask;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelTaskName;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelSector;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelSectorName;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEmployee;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxEmployee;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelMachine;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxMachine;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelStartDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditStartDate;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelEndDate;
    protected global::DevExpress.Web.ASPxDateEdit ASPxDateEditEndDate;
    protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxDone;
    protected global::DevExpress.Web.ASPxLabel ASPxLabelobservations;
    protected global::DevExpress.Web.ASPxMemo ASPxMemoobservations;
    protected global::DevExpress.Web.ASPxButton ButtonSave;
    protected string idTaskManagementEmployeesOrMachinesMovements
    {
        get { return (string)Session["idTaskManagementEmployeesOrMachinesMovements"]; }
        set { Session["idTaskManagementEmployeesOrMachinesMovements"] = value; }
    }
    protected string idSectorsMovements
    {
        get { return (string)Session["idSectorsMovements"]; }
        set { Session["idSectorsMovements"] = value; }
    }
    protected DataRow drTaskManagementSectors
    {
        get { return (DataRow)Session["drTaskManagementSectors"]; }
        set { Session["drTaskManagementSectors"] = value; }
    }
    protected string idTaskManagementSectors
    {
        get { return (string)Session["idTaskManagementSectors"]; }
        set { Session["idTaskManagementSectors"] = value; }
    }
}
