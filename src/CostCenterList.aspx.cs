/*
 * Lists cost centers in a DevExpress grid and lets a user delete one row. Page_Load checks access
 * and then, on the first non-callback request only, records an audit entry, localizes labels and
 * hides New when the create function is absent. The grid is rebound on every request. A delete
 * cancels the grid's own operation, deletes in the database, and only on success drops the item
 * from both cached lists.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.logic;
using static time.track.utils.Shared;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using DevExpress.Data;

public partial class AuxiliaryTables_CostCenterList : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // If access is refused, the method returns here and the grid is never bound.
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenter)) return;
            // Exposed to client script through the grid; the value ends at the idCostCenter query
            // key so an id can be appended.
            ASPxGridView1.JSProperties["cpEditRedirectUrl"] = "CostCenterDetails.aspx?idCostCenter=";
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("CostCenters");
                loadLanguageResources();
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterCreate)) ButtonNew.Visible = false;
            }
            // Binding also runs on postbacks and callbacks, so the grid has data while it handles
            // a delete callback.
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.CostCenter);
        SetActiveMenuItems("ParentAuxiliaryTables", "CostCenter");
        PageHeaderLabel.Text = Resx.CostCenter;
        ButtonNew.Text = Resx.New;
        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCostCenterCreate);
    }

    private void BindGridView()
    {         
        // The entry whose id equals Oids.idCostCenter is filtered out, so it never shows and
        // cannot be deleted here.
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.Where(x=> x.IdCostCenter != Oids.idCostCenter).ToList();
        ASPxGridView1.DataBind();
    }
    protected void ButtonNew_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/AuxiliaryTables/CostCenterDetails.aspx");
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Cancelling stops the grid's built-in delete; the removal below is done by hand.
        e.Cancel = true;
        Guid id = (Guid)e.Keys["IdCostCenter"];
        CostCenterDto Selected = TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.Where(x => x.IdCostCenter == id)?.FirstOrDefault();
        if (Selected != null)
        {
            // The caches change only if the database call returns true; otherwise an error alert
            // names the cost center.
            if (TimeTrackLogic.Logic.Database.DeleteCostCenterDto(Selected.IdCostCenter))
            {
                TimeTrackLogic.Logic.EmployeeDetails.CostCenterList.Remove(Selected);

                CostCenterDto SelectedAux = TimeTrackLogic.Logic.AuxiliarTables.CostCenters.FirstOrDefault(x => x.IdCostCenter == id);
                if (SelectedAux != null)
                {
                    TimeTrackLogic.Logic.AuxiliarTables.CostCenters.Remove(SelectedAux);
                }

                ShowAlertBox(Resx.CostCentersSuccessfullyChanged, "Success", "");
                BindGridView();

            }
            else { ShowAlertBox(Resx.TheCostCenter + " " + Selected.Name + " " + Resx.NotBeenDeleted, "Error", ""); }
        }
    }

}
