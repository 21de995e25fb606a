/*
 * Maintains the country table in a grid with inline insert, update and delete, plus a button for
 * deleting all checked rows. Each handler follows the same order: change the database, mirror the
 * change in the shared AuxiliarTables.Countries cache, cancel the grid's own operation, then
 * rebind from the cache. The grid's view therefore depends on the cache and the database staying
 * in step. The country whose id equals Oids.idCountry is hidden when rows are rendered and skipped
 * by the bulk delete.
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

public partial class AuxiliaryTables_Countries : BasePageExtended
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!ValidateUserAccess(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCountries)) return;

            if (!IsCallback && !IsPostBack)
            {
                AddViewPageAudit("Countries");
                loadLanguageResources();
                // The bulk delete button stays visible only when the delete function exists.
                if (!TimeTrackLogic.Logic.FunctionExists(Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCountriesDelete)) ASPxButtonDelete.Visible = false;
            }
            // Runs on every request, so callbacks for editing and deleting find the grid bound.
            BindGridView();
        
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error(ex.Message, ex);
        }
    }
    private void BindGridView()
    {
        ASPxGridView1.DataSource = TimeTrackLogic.Logic.AuxiliarTables.Countries;
        ASPxGridView1.DataBind();
    }

    private void loadLanguageResources()
    {
        UpdateBreadcrumbText(Resx.AuxiliaryTables, Resx.Countries);
        SetActiveMenuItems("ParentAuxiliaryTables", "Countries");
        PageHeaderLabel.Text = Resx.Countries;
        ConfigureGridResources(ASPxGridView1, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCountriesUpdate,
            Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCountriesDelete, Oids.idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCountriesCreate);
    }

    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // The new DTO is added to the cache after the database call; any id it carries comes from
        // that call or the DTO itself.
        var item = new CountryDto
        {
            Name = e.NewValues["Name"].ToString()
        };
        TimeTrackLogic.Logic.Database.AddCountryDto(item);
        TimeTrackLogic.Logic.AuxiliarTables.Countries.Add(item);
        // Cancel stops the grid from inserting on its own data source, and CancelEdit closes the
        // edit form before the grid is rebound.
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        var id = (Guid)e.Keys["IdCountry"];
        var selected = TimeTrackLogic.Logic.AuxiliarTables.Countries.FirstOrDefault(x => x.IdCountry == id);
        // An id with no cached match is ignored, and nothing is deleted in the database.
        if (selected != null)
        {
            TimeTrackLogic.Logic.Database.DeleteCountryDto(id);
            TimeTrackLogic.Logic.AuxiliarTables.Countries.Remove(selected);
        }
        e.Cancel = true;
        BindGridView();
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        var id = (Guid)e.Keys["IdCountry"];
        var selected = TimeTrackLogic.Logic.AuxiliarTables.Countries.FirstOrDefault(x => x.IdCountry == id);
        if (selected != null)
        {
            // The cached object is edited in place, so the grid shows the new name even before the
            // database update.
            selected.Name = e.NewValues["Name"].ToString();
            TimeTrackLogic.Logic.Database.UpdateCountryDto(selected);
        }
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
        BindGridView();
    }
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Blocks the row from being saved when Name is empty, showing the given text as the error.
        ValidateRequiredFields((ASPxGridView)sender, e, new string[] { "Name"}, "Campo obrigatório");
    }

    protected void ASPxButtonDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Values come from the checked rows; each one is converted to a Guid through its
            // string form.
            List<object> selectedValues = ASPxGridView1.GetSelectedFieldValues("IdCountry");
            if (selectedValues.Count == 0)
            {
                ShowAlertBox(Resx.YouHaveToChooseALineToDelete, "Warning", "");
                return;
            }

            foreach (object selectedValue in selectedValues)
            {
                Guid idToDelete = Guid.Parse(selectedValue.ToString());

                // For example, if three rows are checked and one has the id Oids.idCountry, only
                // the other two are deleted.
                if (idToDelete == Oids.idCountry)
                {
                    continue;
                }

                var selected = TimeTrackLogic.Logic.AuxiliarTables.Countries.FirstOrDefault(x => x.IdCountry == idToDelete);

                if (selected != null)                
                {
                    TimeTrackLogic.Logic.Database.DeleteCountryDto(idToDelete);
                    TimeTrackLogic.Logic.AuxiliarTables.Countries.Remove(selected);
                }  
            }
            
            ShowAlertBox(string.Format(Resx.DeletedSuccessfullyPersonalized, Resx.Country), "Success", "");
            BindGridView();
        }
        catch (Exception ex)
        {
            time.track.utils.Shared.Log.Error("Error delete! ",ex);
        }
    }

    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {
        // Both the CSS style and Visible are set so that this row is never drawn.
        if (e.RowType == GridViewRowType.Data && Guid.Parse(e.KeyValue.ToString()) == Oids.idCountry)
        {
            e.Row.Style["display"] = "none";
            e.Row.Visible = false;
        }
    }
   
}
