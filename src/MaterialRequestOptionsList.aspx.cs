/*
 * Maintains material request options, each with a name and an enable flag, in a grid with inline
 * insert, update and delete plus a bulk delete of checked rows. Page_Load checks access, handles
 * audit and localization on the first non-callback request, and rebinds on every request. Each
 * edit handler changes the database, then the shared AuxiliarTables.MaterialRequestOptions cache,
 * cancels the grid's own operation and rebinds. Name and Enable both pass through the
 * required-field check before an insert or update is accepted.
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

public partial class AuxiliaryTables_MaterialRequestOptionsList : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesMaterialRequestOptionsList)) return;
            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("MaterialRequest");
                loadLanguageResources();
            }
            // Binding on postbacks and callbacks too keeps the grid's data available to its edit
            // callbacks.
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables,Resx.MaterialRequest);
        SetActiveMenuItems("ParentAuxiliaryTables", "MaterialRequestOptions");
        PageHeaderLabel.Text = Resx.MaterialRequest;
        ConfigureGridResources(ASPxGridView1);
    }

    private void BindGridView()
    {        
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions;
        ASPxGridView1.DataBind();
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        var item = new MaterialRequestOptionDto
        {
            Name = e.NewValues["Name"].ToString(),
            Enable = Convert.ToBoolean(e.NewValues["Enable"])
        };        
        TimeTrackLogic.Logic.Database.AddMaterialRequestOptionDto(item);
        TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.Add(item);
        // Cancel stops the grid from writing to its own source; CancelEdit closes the edit form.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        var id = (Guid)e.Keys["Id"];
        var selected = TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.FirstOrDefault(x => x.Id == id);
        // An unknown key does nothing beyond the rebind below.
        if (selected != null)
        {
            TimeTrackLogic.Logic.Database.DeleteMaterialRequestOptionDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.Remove(selected);
        }
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["Id"];
        var selected = TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.FirstOrDefault(x => x.Id == id);
        if (selected != null)
        {
            selected.Name = e.NewValues["Name"].ToString();
            // Both fields are copied onto the cached object before it is sent to the database, so
            // the cache shows the change at once.
            selected.Enable = Convert.ToBoolean(e.NewValues["Enable"]);
            TimeTrackLogic.Logic.Database.UpdateMaterialRequestOptionDto(selected);
        }
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Both fields are checked, so a row with an empty Enable value is rejected before it is
        // inserted or updated.
        ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name", "Enable" }, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Gets the Id value of each checked row; when none are checked, the user is warned and
            // nothing changes.
            List<object> selectedValues = ASPxGridView1.GetSelectedFieldValues("Id");
            if (selectedValues.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (object selectedValue in selectedValues)
            {
                Guid idToDelete = Guid.Parse(selectedValue.ToString());
                var selected = TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.FirstOrDefault(x => x.Id == idToDelete);
                // Ids with no cached match are skipped without calling the database.
                if (selected != null)                
                {
                    TimeTrackLogic.Logic.Database.DeleteMaterialRequestOptionDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.MaterialRequestOptions.Remove(selected);
                }  
            }
            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.CityOfWork), "Success", "");
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete EmployeeWorkCity! ",ex);
        }
    }

}
