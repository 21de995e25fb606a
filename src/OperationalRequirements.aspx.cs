/*
 * Lets users list, add, rename and delete operational requirements in a DevExpress grid. Function
 * ids from Oids gate page access and the delete button, and are passed to the grid's update,
 * delete and create set-up. Each write goes to the database via TimeTrackLogic.Logic.Database and
 * is then repeated on the in-memory TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements
 * list, keeping list and storage in step without a reload. Every grid event cancels its default
 * handling and rebinds from that list.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using static time.track.utils.Shared;

public partial class AuxiliaryTables_OperationalRequirements : BasePageExtended
{
    /// <summary>
    /// When access fails the method returns before binding, so the grid gets no data on that
    /// request. The audit entry is recorded under the name OperationalSkills, matching the menu
    /// item and captions below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirements))
                return;

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("OperationalSkills");
                loadLanguageResources();
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsDelete))
                    ASPxButtonDelete.Visible = false;
            }

            // Binding runs on every request, including grid callbacks for paging, sorting and
            // editing, because the grid holds no data between requests when bound to a plain list.
            BindGridView();
        }
        catch (Exception exception)
        {
            Log.Error(exception.Message, exception);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.OperationalSkills);
        SetActiveMenuItems("ParentAuxiliaryTables", "OperationalSkills");

        PageHeaderLabel.Text = Resx.OperationalSkills;
        ConfigureGridResources(ASPxGridView1, 
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsCreate);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {

        // Only Name is set here; the IdOperationalRequirements key the grid later uses is whatever
        // the object holds after AddOperationalRequirementDto.
        var operationalRequirement = new OperationalRequirementDto
        {
            Name = e.NewValues["Name"].ToString()
        };

        TimeTrackLogic.Logic.Database.AddOperationalRequirementDto(operationalRequirement);
        TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.Add(operationalRequirement);

        // The insert is done by hand, so Cancel blocks the grid's own insert, CancelEdit closes
        // the form and BindGridView shows the new row.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // A missing match leaves storage and list untouched; either way the default delete is
        // cancelled and the grid rebound.
        var id = (Guid)e.Keys["IdOperationalRequirements"];
        var operationalRequirement = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.FirstOrDefault(x => x.IdOperationalRequirements == id);
        if (operationalRequirement != null)
        {
            TimeTrackLogic.Logic.Database.DeleteOperationalRequirementDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.Remove(operationalRequirement);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdOperationalRequirements"];
        var operationalRequirement = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.FirstOrDefault(x => x.IdOperationalRequirements == id);

        if (operationalRequirement != null)
        {
            // The name is assigned on the list entry first and then persisted, so the rebind shows
            // it without reloading.
            operationalRequirement.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Database.UpdateOperationalRequirementDto(operationalRequirement);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }



    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Name is the only field checked as required before an insert or update is applied.
        ValidateRequiredFields((DevExpress.Web.ASPxGridView)sender, e, new[] { "Name" }, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Each selected key is parsed from its string form. Entries not found in the list are
            // skipped silently, and the success alert names OperationalRequirement however many
            // rows were actually deleted.
            List<object> keys = ASPxGridView1.GetSelectedFieldValues("IdOperationalRequirements");
            if (keys.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            foreach (var key in keys)
            {
                var idToDelete = Guid.Parse(key.ToString());
                var operationalRequirement = TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.FirstOrDefault(x => x.IdOperationalRequirements == idToDelete);
                if (operationalRequirement != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteOperationalRequirementDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.OperationalRequirements.Remove(operationalRequirement);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.OperationalRequirement), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }

}
