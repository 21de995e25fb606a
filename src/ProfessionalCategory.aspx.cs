/*
 * Lets users list, add, edit and delete professional categories, held as CareerFunctionDto records
 * in the TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions list, each with a required Name and
 * an optional Code. Handlers persist through TimeTrackLogic.Logic.Database, mirror the change in
 * that list, cancel the grid's built-in operation and rebind. Access, grid set-up and the delete
 * button depend on ProfessionalCategory function ids from Oids.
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

public partial class AuxiliaryTables_ProfessionalCategory : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategory))
                return;

            
            // Unlike the audit entry below, the breadcrumb, menu, caption and grid resources are
            // applied on every request, postbacks and callbacks included, not just the first GET.
            loadLanguageResources();
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("ProfessionalCategory");
                // The delete button stays visible unless FunctionExists returns false for the
                // delete function id; this check runs only on the first GET.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryDelete))
                    ASPxButtonDelete.Visible = false;
            }
            BindGridView();
        }
        catch (Exception exception)
        {
            Log.Error(exception.Message, exception);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.ProfessionalCategory);
        SetActiveMenuItems("ParentAuxiliaryTables", "ProfessionalCategory");

        PageHeaderLabel.Text = Resx.ProfessionalCategory;
        ConfigureGridResources(ASPxGridView1, 
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryDelete,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryCreate);
    }

    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {

        // Code is optional, and a null Code becomes an empty string. Name is read without a null
        // check because RowValidating requires it before the insert handler runs.
        var careerFunction = new CareerFunctionDto
        {
            Name = e.NewValues["Name"].ToString(), 
            Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString(),
        };

        TimeTrackLogic.Logic.Database.AddCareerFunctionDto(careerFunction);
        TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.Add(careerFunction);

        // Cancel marks the insert as handled here so the grid does not attempt its own; CancelEdit
        // then leaves edit mode.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // The key field is IdCareerFunction, cast directly to Guid; no match means nothing is
        // deleted.
        var id = (Guid)e.Keys["IdCareerFunction"];
        var careerFunction = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.FirstOrDefault(x => x.IdCareerFunction == id);
        if (careerFunction != null)
        {
            TimeTrackLogic.Logic.Database.DeleteCareerFunctionDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.Remove(careerFunction);
        }

        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdCareerFunction"];
        var careerFunction = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.FirstOrDefault(x => x.IdCareerFunction == id);

       if (careerFunction != null)
        {
            careerFunction.Name = e.NewValues["Name"].ToString();
            // Both fields are updated on the list entry before saving; as on insert, a cleared
            // Code is stored as an empty string rather than null.
            careerFunction.Code = e.NewValues["Code"] == null ? string.Empty : e.NewValues["Code"].ToString();
            TimeTrackLogic.Logic.Database.UpdateCareerFunctionDto(careerFunction);
        }

        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }



    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        ValidateRequiredFields((DevExpress.Web.ASPxGridView)sender, e, new[] { "Name" }, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // For example, with two rows selected, both Guids are parsed and each matching entry
            // is removed from the database and the list. With none selected, only the warning
            // appears and nothing is rebound.
            List<object> keys = ASPxGridView1.GetSelectedFieldValues("IdCareerFunction");
            if (keys.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning");
                return;
            }
            foreach (var key in keys)
            {
                var idToDelete = Guid.Parse(key.ToString());
                var careerFunction = TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.FirstOrDefault(x => x.IdCareerFunction == idToDelete);
                if (careerFunction != null)
                {
                    TimeTrackLogic.Logic.Database.DeleteCareerFunctionDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.CareerFunctions.Remove(careerFunction);
                }
            }

            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.ProfessionalCategory), "Success");
            BindGridView();
        }
        catch (Exception ex)
        {
            Log.Error("Error delete! ", ex);
        }
    }

}
